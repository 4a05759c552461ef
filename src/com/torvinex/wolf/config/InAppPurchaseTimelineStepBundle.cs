/*
 * Bundle step of a purchase timeline. It adds a bundle id and an in-progress dialog id, each
 * resolved lazily through GameConfig and cached. Its own fields travel inside key 10 as keys 1 and
 * 2, which are numbered separately from the base fields. The _wbase flag tells ReadKey and Write
 * whether they are working at the outer level or inside that nested message.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseTimelineStepBundle : InAppPurchaseTimelineStep
    {
        public InAppPurchaseTimelineStepBundle()
        {
        }


        public InAppPurchaseTimelineStepBundle(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string bundle_id = string.Empty;

        [JsonIgnore]
        public InAppPurchaseBundle bundle {
            get {
                // Stays null while bundle_id is empty; a null lookup result is retried on the next
                // access.
                if( _bundle == null && string.IsNullOrEmpty( bundle_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _bundle = gameConfig.GetInAppPurchaseBundleById( bundle_id );
                    }
                }
                
                return _bundle; 
            } 
        }
        private InAppPurchaseBundle _bundle;

        [DefaultValue("")]
        public string inProgressDialog_id = string.Empty;

        [JsonIgnore]
        public UnityAsset inProgressDialog {
            get {
                if( _inProgressDialog == null && string.IsNullOrEmpty( inProgressDialog_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _inProgressDialog = gameConfig.GetUnityAssetById( inProgressDialog_id );
                    }
                }
                
                return _inProgressDialog; 
            } 
        }
        private UnityAsset _inProgressDialog;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            // Inside key 10, keys 1 and 2 are the bundle fields, and any other key falls through
            // to the base ReadKey.
            if (_wbase) {
                switch(_key) {
                    case 1:
                        bundle_id = _input.ReadString();
                        break;
                    case 2:
                        inProgressDialog_id = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
            } else {
                // At the outer level, key 10 opens the nested message. The flag is set only for
                // that read and cleared afterwards, so outer keys 1 to 4 keep their base meaning.
                if (_key == 10) {
                    _wbase = true;
                    _input.ReadObject( this );
                    _wbase = false;
                } else {
                    base.ReadKey(_key, _input);
                }
            }
        }

        public override void Write(ProtoOutput _output) {
            // The outer call writes the base fields, then writes this object again as key 10 with
            // the flag set. A re-entrant Write on this instance therefore takes the else branch
            // and emits only keys 1 and 2.
            if (!_wbase) {
                base.Write(_output);
                _wbase = true;
                _output.Write(10, this);
                _wbase = false;
            } else {
                if (string.IsNullOrEmpty(bundle_id) == false) {
                    _output.Write(1, bundle_id);
                }

                if (string.IsNullOrEmpty(inProgressDialog_id) == false) {
                    _output.Write(2, inProgressDialog_id);
                }
            }
        }

        /// <summary>
        /// False except while a nested key 10 read or write is in progress.
        /// </summary>
        private bool _wbase;
    }
}
