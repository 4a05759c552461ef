/*
 * Describes one Android permission entry (its permission string, an optional flag and the area it
 * belongs to) and reads and writes those three fields under keys 2 to 4. Write omits an empty
 * string, a false flag and a zero area. Each of these is also the field's value when its key is
 * absent.
 */
namespace com.torvinex.wolf.config
{
    using raksha;
    using System.ComponentModel;

    public class AndroidPermission : RakshaItem
    {
        [DefaultValue("")]
        public string permisisonString = string.Empty;
        [DefaultValue(false)]
        public bool optional;
        [DefaultValue(PermissionArea.Startup)]
        public PermissionArea area;

        public AndroidPermission()
        {
        }

        public AndroidPermission(RakshaRoot root) : base(root)
        {
        }

        /// <summary>
        /// Key 1 has no case, so it is skipped along with any other unknown key.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 2:
                    this.permisisonString = _input.ReadString();
                    return;

                case 3:
                    this.optional = _input.ReadBool();
                    return;

                case 4:
                    this.area = (PermissionArea) ((int) _input.ReadUint());
                    return;
            }
            _input.Skip();
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.permisisonString))
            {
                _output.Write(2, this.permisisonString);
            }
            if (this.optional)
            {
                _output.Write(3, this.optional);
            }
            if (this.area != 0)
            {
                _output.Write(4, (uint) this.area);
            }
        }
    }
}
