/*
 * Holds one upgrade level: a defensive power scale, a list of Resource costs and defence effects
 * named by id strings. When defenceEffects is first read, the ids are mapped as a batch to
 * EffectTemplate objects through GameConfig.GetEffectsList.
 */
namespace com.torvinex.wolf.config {
    using raksha;
    using System.ComponentModel;

    public class MithrilUpgradeDataLevel : RakshaItem {
        private EffectTemplate[] _defenceEffects;
        [System.ComponentModel.DefaultValueAttribute((float) 0f)]
        public float defensivePowerScale;
        public string[] defenceEffects_id = new string[0];
        public Resource[] costs = new Resource[0];

        public MithrilUpgradeDataLevel() {
        }

        public MithrilUpgradeDataLevel(RakshaRoot root) : base(root) {
        }

        [JsonFx.Json.JsonIgnore]
        public EffectTemplate[] defenceEffects {
            // Unlike the single-asset getters, this one does not check the id array for emptiness,
            // so the lookup runs even when there are no ids. Whatever GetEffectsList returns is
            // cached unless it is null.
            get {
                if ((_defenceEffects == null)) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _defenceEffects = config.GetEffectsList(this.defenceEffects_id);
                    }
                }
                return _defenceEffects;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.defenceEffects_id = _input.ReadStrings();
                    break;
                case 3:
                    this.costs = ((Resource[]) _input.ReadObjects(typeof(Resource)));
                    break;
                case 4:
                    this.defensivePowerScale = _input.ReadFloat();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Keys run 1, 3 and 4, and key 2 is used by neither ReadKey nor Write.
            _output.Write(1, this.defenceEffects_id);
            if ((this.costs != null)) {
                _output.Write(3, ((ProtoItem[]) this.costs));
            }
            if ((this.defensivePowerScale != 0f)) {
                _output.Write(4, this.defensivePowerScale);
            }
        }
    }
}
