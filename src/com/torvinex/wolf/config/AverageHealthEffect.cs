/*
 * Configures a health-averaging effect by range, target kinds and include and exclude flag lists,
 * read and written under keys 1 to 4. The layout is AreaEffect's without the effect id list, so
 * every key is one lower: range is key 1 here and key 2 there.
 */
namespace com.torvinex.wolf.config
{
    using raksha;
    using System.ComponentModel;

    public class AverageHealthEffect : RakshaItem
    {
        [DefaultValue(0f)]
        public float range;
        public AbilityTargets[] targets = new AbilityTargets[0];
        public string[] targetableFlags = new string[0];
        public string[] notTargetableFlags = new string[0];

        public AverageHealthEffect()
        {
        }

        public AverageHealthEffect(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.range = _input.ReadFloat();
                    return;

                // Converts the uint list to AbilityTargets element by element; the reverse loop
                // keeps each value at its original index.
                case 2:
                {
                    uint[] values = _input.ReadUints();
                    this.targets = new AbilityTargets[values.Length];
                    for (int i = this.targets.Length - 1; i >= 0; i--)
                    {
                        this.targets[i] = (AbilityTargets) ((int) values[i]);
                    }
                    return;
                }
                case 3:
                    this.targetableFlags = _input.ReadStrings();
                    return;

                case 4:
                    this.notTargetableFlags = _input.ReadStrings();
                    return;
            }
            _input.Skip();
        }

        public override void Write(ProtoOutput _output)
        {
            if (this.range != 0f)
            {
                _output.Write(1, this.range);
            }
            // Writes one key 2 entry per target; a null or empty targets array adds nothing.
            if ((this.targets != null) && (this.targets.Length > 0))
            {
                int index = 0;
                int length = this.targets.Length;
                while (index < length)
                {
                    _output.Write(2, (uint) this.targets[index]);
                    index++;
                }
            }
            _output.Write(3, this.targetableFlags);
            _output.Write(4, this.notTargetableFlags);
        }
    }
}
