/*
 * Describes one node of the villagers' walking graph as a raksha item. Position, entry flag and
 * neighbour ids are read and written by field number, and the ids become node objects lazily, on
 * first access, through the GameConfig database.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// A point of the villagers' walking graph in the home canvas, linked to its neighbours by id;
    /// entry nodes are where villagers come in from the forest.
    /// </summary>
    public class VillagerPathNode : RakshaItem
    {
        public string id = string.Empty;
        [DefaultValue(0f)]
        public float x;
        [DefaultValue(0f)]
        public float y;
        [DefaultValue(false)]
        public bool entry;
        /// <summary>
        /// Starts as an empty array, so a node read without field 5 still has a non-null id list.
        /// </summary>
        public string[] links_id = new string[0];
        private VillagerPathNode[] _links;

        public VillagerPathNode()
        {
        }

        public VillagerPathNode(RakshaRoot root) : base(root)
        {
        }

        /// <summary>The linked nodes, resolved once through the game config.</summary>
        [JsonIgnore]
        public VillagerPathNode[] links
        {
            get
            {
                // The result is cached only once it resolves; while no GameConfig is reachable,
                // the getter returns null and tries again on the next call.
                if (_links == null)
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _links = db.GetVillagerPathsList(links_id);
                    }
                }
                return _links;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: x = _input.ReadFloat(); break;
                case 3: y = _input.ReadFloat(); break;
                case 4: entry = _input.ReadBool(); break;
                case 5: links_id = _input.ReadStrings(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            // Zero coordinates, a false entry flag and an empty or null link list are left out,
            // but the id is always written, even when empty.
            if (x != 0f) _output.Write(2, x);
            if (y != 0f) _output.Write(3, y);
            if (entry) _output.Write(4, entry);
            if (links_id != null && links_id.Length > 0) _output.Write(5, links_id);
        }
    }
}
