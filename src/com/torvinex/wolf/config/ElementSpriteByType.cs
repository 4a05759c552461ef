/*
 * Pairs a titan element type with the id of a UI sprite, moves both through the keyed stream, and
 * looks the sprite up in GameConfig on first use, caching the result.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class ElementSpriteByType : RakshaItem
	{
		/// <summary>
		/// TitanElementFire is treated as the default, so Write omits key 1 for it; other values
		/// travel as a uint.
		/// </summary>
		[DefaultValue(TitanElementType.TitanElementFire)]
		public TitanElementType type;
		
		[DefaultValue("")]
		public string uiSprite_id = string.Empty;
		
		private UnityAsset _uiSprite;
		
		public ElementSpriteByType() 
		{
		}
		
		public ElementSpriteByType(RakshaRoot root) : base(root) 
		{
		}
		 
	    [JsonIgnore] 
		public UnityAsset uiSprite
		{
			get { 
				// Cached once found; an empty id returns null without a lookup, and a failed
				// lookup is retried on the next read.
				if (_uiSprite == null && !string.IsNullOrEmpty(uiSprite_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_uiSprite = gameConfig.GetUnityAssetById(uiSprite_id);
				}
				return _uiSprite;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					type = (TitanElementType)_input.ReadUint();
					break;
				case 2:
					uiSprite_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            if (type != TitanElementType.TitanElementFire) _output.Write(1, (uint)type);
            if (!string.IsNullOrEmpty(uiSprite_id)) _output.Write(2, uiSprite_id);
		}
    }
}
