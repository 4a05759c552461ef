/*
 * Configures an area effect from a list of effect template ids, a range, target kinds and include
 * and exclude flag lists. Its effect property resolves all the ids through GameConfig in one
 * GetEffectsList call and caches the array. ReadKey and Write map the fields to keys 1 to 5,
 * carrying the targets enum array as unsigned integers.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    public class AreaEffect : RakshaItem
    {
        public string[] effect_id = new string[0];
        private EffectTemplate[] _effect;
        [DefaultValue(0f)]
        public float range;
        public AbilityTargets[] targets = new AbilityTargets[0];
        public string[] targetableFlags = new string[0];
        public string[] notTargetableFlags = new string[0];

        public AreaEffect()
        {
        }

        public AreaEffect(RakshaRoot root) : base(root)
        {
        }

        /// <summary>
        /// Runs the lookup whenever the cache is null and a config exists, without checking
        /// effect_id for emptiness.
        /// </summary>
        [JsonIgnore]
        public EffectTemplate[] effect
        {
            get
            {
                if (this._effect == null)
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._effect = config.GetEffectsList(this.effect_id);
                    }
                }
                return this._effect;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.effect_id = _input.ReadStrings();
                    return;

                case 2:
                    this.range = _input.ReadFloat();
                    return;

                // Reads the whole uint list and converts each element to AbilityTargets at the
                // same index. The loop runs backwards but fills each slot from its own index, so
                // order is kept: values [2, 5] become targets [2, 5].
                case 3:
                {
                    uint[] values = _input.ReadUints();
                    this.targets = new AbilityTargets[values.Length];
                    for (int i = this.targets.Length - 1; i >= 0; i--)
                    {
                        this.targets[i] = (AbilityTargets) ((int) values[i]);
                    }
                    return;
                }
                case 4:
                    this.targetableFlags = _input.ReadStrings();
                    return;

                case 5:
                    this.notTargetableFlags = _input.ReadStrings();
                    return;
            }
            _input.Skip();
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, this.effect_id);
            if (this.range != 0f)
            {
                _output.Write(2, this.range);
            }
            // Each target is written as its own key 3 entry. A null or empty targets array writes
            // nothing for key 3.
            if ((this.targets != null) && (this.targets.Length > 0))
            {
                int index = 0;
                int length = this.targets.Length;
                while (index < length)
                {
                    _output.Write(3, (uint) this.targets[index]);
                    index++;
                }
            }
            _output.Write(4, this.targetableFlags);
            _output.Write(5, this.notTargetableFlags);
        }
    }
}
