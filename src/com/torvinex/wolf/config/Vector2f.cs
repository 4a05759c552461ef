/*
 * Holds a pair of floats, x under key 1 and y under key 2, with each coordinate written only when
 * it is not 0.
 */
namespace com.torvinex.wolf.config
{
    using raksha;
    using System.ComponentModel;

    public class Vector2f : RakshaItem
    {
        [DefaultValue((float) 0f)]
        public float x;
        [DefaultValue((float) 0f)]
        public float y;

        public Vector2f()
        {
        }

        public Vector2f(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.x = _input.ReadFloat();
                    break;

                case 2:
                    this.y = _input.ReadFloat();
                    break;

                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // -0f compares equal to 0f, so a negative zero is not written and reads back as +0.
            // NaN compares unequal and is written.
            if (this.x != 0f)
            {
                _output.Write(1, this.x);
            }
            if (this.y != 0f)
            {
                _output.Write(2, this.y);
            }
        }
    }
}
