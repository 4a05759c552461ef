/*
 * Places one entity in a layout: its type, an entity id, an x/y position, a signed owner number, a
 * numeric id and an optional building state. ReadKey reads the type as an unsigned number and
 * casts it to LayoutEntityType, and Write casts it back. Zero, empty, UnknownEntityType and null
 * values are omitted on write.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class LayoutEntity : RakshaItem
    {
        public LayoutEntity()
        {
        }


        public LayoutEntity(RakshaRoot root) : base(root) { }

        [DefaultValue(LayoutEntityType.UnknownEntityType)]
        public LayoutEntityType type = LayoutEntityType.UnknownEntityType;

        [DefaultValue("")]
        public string entityId = string.Empty;

        [DefaultValue(0f)]
        public float x = 0f;

        [DefaultValue(0f)]
        public float y = 0f;

        [DefaultValue(0)]
        public int owner = 0;

        [DefaultValue(0L)]
        public uint id = 0U;

        [DefaultValue(null)]
        public BuildingState building;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    // The cast accepts any uint, so a number with no named LayoutEntityType member
                    // is kept as that numeric value.
                    type = (LayoutEntityType)_input.ReadUint();
                    break;
                case 2:
                    entityId = _input.ReadString();
                    break;
                case 3:
                    x = _input.ReadFloat();
                    break;
                case 4:
                    y = _input.ReadFloat();
                    break;
                case 5:
                    owner = _input.ReadIntZ();
                    break;
                case 6:
                    id = _input.ReadUint();
                    break;
                case 7:
                    // Read as a whole BuildingState object; building stays null when key 7 is
                    // absent.
                    building = (BuildingState)_input.ReadObject(typeof(BuildingState));
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (type != LayoutEntityType.UnknownEntityType) {
                _output.Write(1, (uint)type);
            }

            if (string.IsNullOrEmpty(entityId) == false) {
                _output.Write(2, entityId);
            }

            // An exact comparison with 0f: a coordinate of exactly zero is omitted and reads back
            // as 0.
            if (x != 0f) {
                _output.Write(3, x);
            }

            if (y != 0f) {
                _output.Write(4, y);
            }

            if (owner != 0) {
                _output.WriteZ(5, owner);
            }

            if (id != 0) {
                _output.Write(6, id);
            }

            if (building != null) {
                _output.Write(7, building);
            }
        }
    }
}
