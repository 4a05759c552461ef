/*
 * Maps a reward source type to a reward dialog asset id. The rewardDialog property resolves the id
 * to a UnityAsset through GameConfig on first access and caches it. The type and the id are
 * serialized as flat keys 1 and 2, each only when it differs from its default.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class RewardDialogByType : RakshaItem {
        [DefaultValueAttribute(RewardSourceType.UnknownRewardSourceType)]
        public RewardSourceType type;
        [DefaultValueAttribute("")]
        public string rewardDialog_id = string.Empty;
        
        /// <summary>
        /// Caches the resolved dialog asset. It stays null while the id is empty or no GameConfig
        /// is found, and is retried on the next read.
        /// </summary>
        private UnityAsset _rewardDialog;
        
        [JsonIgnore]
        public UnityAsset rewardDialog {
            get {
                if ((this._rewardDialog == null)) {
                    if ((string.IsNullOrEmpty(this.rewardDialog_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._rewardDialog = __db.GetUnityAssetById(this.rewardDialog_id);
                        }
                    }
                }
                return this._rewardDialog;
            }
        }
        
        public RewardDialogByType() {
        }
        
        public RewardDialogByType(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    // The source type arrives as an unsigned integer cast through int into
                    // RewardSourceType.
                    this.type = ((RewardSourceType)(((int)(_input.ReadUint()))));
                    break;
                }
                case 2: {
                    this.rewardDialog_id = _input.ReadString();
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            // UnknownRewardSourceType is the declared default and is not written, so a mapping
            // left at that value sends only its dialog id.
            if ((this.type != RewardSourceType.UnknownRewardSourceType)) {
                _output.Write(1U, ((uint)(this.type)));
            }
            if ((string.IsNullOrEmpty(this.rewardDialog_id) == false)) {
                _output.Write(2U, this.rewardDialog_id);
            }
        }
    }
}
