/*
 * Describes one avatar choice with an image id, a hidden flag and a female flag, and reads and
 * writes them under keys 1 to 4. The image property resolves image_id through GetUnityAssetById on
 * first use and caches the asset. While the lookup yields null, later calls try it again.
 */
namespace com.torvinex.wolf.config
{
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;
    using UnityEngine;

    public class AvatarTemplate : RakshaItem
    {
        /// <summary>
        /// Has no DefaultValue attribute, and Write emits it under key 1 without an emptiness
        /// check, unlike image_id.
        /// </summary>
        public string id = string.Empty;
        [DefaultValue("")]
        public string image_id = string.Empty;
        private UnityAsset _image;
        [DefaultValue(false)]
        public bool hidden;
        [DefaultValue(false)]
        public bool female;

        public AvatarTemplate()
        {
        }

        public AvatarTemplate(RakshaRoot root) : base(root)
        {
        }

        [JsonIgnore]
        public UnityAsset image
        {
            get
            {
                if ((this._image == null) && !string.IsNullOrEmpty(this.image_id))
                {
                    GameConfig config = base.GetDb<GameConfig>();
                    if (config != null)
                    {
                        this._image = config.GetUnityAssetById(this.image_id);
                    }
                }
                return this._image;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    return;

                case 2:
                    this.image_id = _input.ReadString();
                    return;

                case 3:
                    this.hidden = _input.ReadBool();
                    return;

                case 4:
                    this.female = _input.ReadBool();
                    return;
            }
            _input.Skip();
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, this.id);
            if (!string.IsNullOrEmpty(this.image_id))
            {
                _output.Write(2, this.image_id);
            }
            // Both flags are written only when true; an absent key leaves them false.
            if (this.hidden)
            {
                _output.Write(3, this.hidden);
            }
            if (this.female)
            {
                _output.Write(4, this.female);
            }
        }
    }
}
