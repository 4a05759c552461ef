/*
 * Lists, for one animation name, the animation names it may transition to, and reads and writes
 * both under keys 1 and 2.
 */
namespace com.torvinex.wolf.config
{
    using raksha;
    using System.ComponentModel;

    public class AnimationTransition : RakshaItem
    {
        [DefaultValue("")]
        public string animationName = string.Empty;
        public string[] validTransitions = new string[0];

        public AnimationTransition()
        {
        }

        public AnimationTransition(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.animationName = _input.ReadString();
                    return;

                case 2:
                    this.validTransitions = _input.ReadStrings();
                    return;
            }
            _input.Skip();
        }

        /// <summary>
        /// The name is omitted when null or empty, but validTransitions is passed to Write whatever
        /// its length.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.animationName))
            {
                _output.Write(1, this.animationName);
            }
            _output.Write(2, this.validTransitions);
        }
    }
}
