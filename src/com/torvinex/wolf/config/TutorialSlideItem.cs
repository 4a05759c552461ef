/*
 * Holds the title, desc and image_id of one item on a tutorial slide, serialized under keys 1 to 3
 * with empty values left out on write; the image property resolves image_id to a UnityAsset
 * through GameConfig on first use.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TutorialSlideItem : RakshaItem
	{
		private UnityAsset _image;
		[DefaultValue("")]
		public string title = string.Empty;
		[DefaultValue("")]
		public string desc = string.Empty;
		[DefaultValue("")]
		public string image_id = string.Empty;

		public TutorialSlideItem()
		{
		}

		public TutorialSlideItem(RakshaRoot root) : base(root)
		{
		}

		[JsonIgnore]
		public UnityAsset image
		{
			get
			{
				// The cached asset is kept once found, so changing image_id afterwards does not
				// change what image returns.
				if (_image == null && !string.IsNullOrEmpty(image_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_image = db.GetUnityAssetById(image_id);
					}
				}
				return _image;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					title = _input.ReadString();
					break;
				case 2:
					desc = _input.ReadString();
					break;
				case 3:
					image_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (title != string.Empty)
			{
				_output.Write(1, title);
			}
			if (desc != string.Empty)
			{
				_output.Write(2, desc);
			}
			if (!string.IsNullOrEmpty(image_id))
			{
				_output.Write(3, image_id);
			}
		}
	}
}
