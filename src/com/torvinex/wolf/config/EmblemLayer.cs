/*
 * Describes one emblem layer: an id, an image asset id that is resolved lazily through GameConfig,
 * and a list of string key and value extension pairs.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class EmblemLayer : RakshaItem
	{
		/// <summary>
		/// id has no DefaultValue, and Write always emits it under key 1, even when it is empty.
		/// </summary>
		public string id = string.Empty;
		
		[DefaultValue("")]
		public string image_id = string.Empty;
		
		/// <summary>
		/// Stored under key 1000, well apart from the low keys; Write includes the array whenever
		/// it isn't null, so an empty array is still written.
		/// </summary>
		public StringKeyStringValuePair[] extensions = new StringKeyStringValuePair[0];
		
		private UnityAsset _image;
		
		public EmblemLayer() 
		{
		}
		
		public EmblemLayer(RakshaRoot root) : base(root) 
		{
		}
		 
	    [JsonIgnore] 
		public UnityAsset image
		{
			get { 
				// Only a non-null result is cached; an empty image_id returns null.
				if (_image == null && !string.IsNullOrEmpty(image_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_image = gameConfig.GetUnityAssetById(image_id);
				}
				return _image;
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
					image_id = _input.ReadString();
					break;
				case 1000:
					extensions = (StringKeyStringValuePair[])_input.ReadObjects(typeof(StringKeyStringValuePair));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
			if (!string.IsNullOrEmpty(image_id)) _output.Write(2, image_id);
			if (extensions != null) _output.Write(1000, extensions);
		}
    }
}
