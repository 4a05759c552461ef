/*
 * Holds the pool sizes for one asset id at high and low level of detail and reads and writes them
 * under keys 1 to 3. Write omits an empty id and zero sizes. Both sizes use the WriteZ and
 * ReadIntZ pair, so a size must be read with the same variant it was written with.
 */
namespace com.torvinex.wolf.config
{
    using raksha;
    using System.ComponentModel;

    public class AssetPoolConfig : RakshaItem
    {
        [DefaultValue("")]
        public string id = string.Empty;
        [DefaultValue(0)]
        public int sizeHighLOD;
        [DefaultValue(0)]
        public int sizeLowLOD;

        public AssetPoolConfig()
        {
        }

        public AssetPoolConfig(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    return;

                case 2:
                    this.sizeHighLOD = _input.ReadIntZ();
                    return;

                case 3:
                    this.sizeLowLOD = _input.ReadIntZ();
                    return;
            }
            _input.Skip();
        }

        /// <summary>
        /// A pool size of 0 is never written, so an absent key and an explicit zero read back the
        /// same.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.id))
            {
                _output.Write(1, this.id);
            }
            if (this.sizeHighLOD != 0)
            {
                _output.WriteZ(2, this.sizeHighLOD);
            }
            if (this.sizeLowLOD != 0)
            {
                _output.WriteZ(3, this.sizeLowLOD);
            }
        }
    }
}
