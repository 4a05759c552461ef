/*
 * Describes an enhancement material: an id, its element, a display name, the experience it grants,
 * and ids of a UI image and a scaling sprite. ReadKey and Write carry these under keys 1 to 6. The
 * uiImage and uiScalingSprite properties look the two ids up in GameConfig on first use and keep
 * the result.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class EnhanceMaterialTemplate : RakshaItem
	{
		/// <summary>
		/// No default check applies to id: Write always emits key 1, even when it is empty.
		/// </summary>
		public string id = string.Empty;
		
		/// <summary>
		/// TitanElementFire is omitted by Write; any other element is written as a uint under key
		/// 2.
		/// </summary>
		[DefaultValue(TitanElementType.TitanElementFire)]
		public TitanElementType materialElement;
		
		[DefaultValue("")]
		public string name = string.Empty;
		
		[DefaultValue("")]
		public string uiImage_id = string.Empty;
		
		/// <summary>
		/// Zero is not written, and a read without key 5 leaves it at 0.
		/// </summary>
		[DefaultValue(0u)]
		public uint experienceGiven;
		
		[DefaultValue("")]
		public string uiScalingSprite_id = string.Empty;
		
		private UnityAsset _uiImage;
		
		private ScalingSprite _uiScalingSprite;
		
		public EnhanceMaterialTemplate() 
		{
		}
		
		public EnhanceMaterialTemplate(RakshaRoot root) : base(root) 
		{
		}
		 
	    [JsonIgnore] 
		public UnityAsset uiImage
		{
			get { 
				// Both lookups cache only a non-null result, so a missing asset is searched for
				// again on each access; an empty id skips the lookup entirely.
				if (_uiImage == null && !string.IsNullOrEmpty(uiImage_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_uiImage = gameConfig.GetUnityAssetById(uiImage_id);
				}
				return _uiImage;
			}
		}
		
	    [JsonIgnore] 
		public ScalingSprite uiScalingSprite
		{
			get { 
				if (_uiScalingSprite == null && !string.IsNullOrEmpty(uiScalingSprite_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_uiScalingSprite = gameConfig.GetScalingSpriteById(uiScalingSprite_id);
				}
				return _uiScalingSprite;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					materialElement = (TitanElementType)_input.ReadUint();
					break;
				case 3:
					name = _input.ReadString();
					break;
				case 4:
					uiImage_id = _input.ReadString();
					break;
				case 5:
					experienceGiven = _input.ReadUint();
					break;
				case 6:
					uiScalingSprite_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            if (materialElement != TitanElementType.TitanElementFire) _output.Write(2, (uint)materialElement);
            if (name != string.Empty) _output.Write(3, name);
            if (!string.IsNullOrEmpty(uiImage_id)) _output.Write(4, uiImage_id);
            if (experienceGiven != 0u) _output.Write(5, experienceGiven);
            if (!string.IsNullOrEmpty(uiScalingSprite_id)) _output.Write(6, uiScalingSprite_id);
		}
    }
}
