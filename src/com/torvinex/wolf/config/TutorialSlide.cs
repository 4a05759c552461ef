/*
 * Describes one tutorial slide: dialog and panel prefab ids, a title, cta and ctaURL strings, a
 * list of TutorialSlideItem entries and a visibleItems count, serialized under keys 1 to 6, 8 and
 * 9. The dialogPrefab and panelPrefab properties resolve their ids to UnityAsset objects through
 * GameConfig on first access and keep the result.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TutorialSlide : RakshaItem
	{
		/// <summary>
		/// id carries no DefaultValue attribute and is written under key 1 on every Write, even
		/// when empty.
		/// </summary>
		public string id = string.Empty;
		private UnityAsset _dialogPrefab;
		[DefaultValue("")]
		public string dialogPrefab_id = string.Empty;
		private UnityAsset _panelPrefab;
		[DefaultValue("")]
		public string panelPrefab_id = string.Empty;
		[DefaultValue("")]
		public string title = string.Empty;
		[DefaultValue("")]
		public string cta = string.Empty;
		public TutorialSlideItem[] items = new TutorialSlideItem[0];
		[DefaultValue(0)]
		public int visibleItems;
		[DefaultValue("")]
		public string ctaURL = string.Empty;

		public TutorialSlide()
		{
		}

		public TutorialSlide(RakshaRoot root) : base(root)
		{
		}

		[JsonIgnore]
		public UnityAsset dialogPrefab
		{
			get
			{
				// Skips the lookup for an empty id; while the cache is null the lookup runs again
				// on each get, and once set the cache ignores later changes to dialogPrefab_id.
				if (_dialogPrefab == null && !string.IsNullOrEmpty(dialogPrefab_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_dialogPrefab = db.GetUnityAssetById(dialogPrefab_id);
					}
				}
				return _dialogPrefab;
			}
		}

		[JsonIgnore]
		public UnityAsset panelPrefab
		{
			get
			{
				if (_panelPrefab == null && !string.IsNullOrEmpty(panelPrefab_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_panelPrefab = db.GetUnityAssetById(panelPrefab_id);
					}
				}
				return _panelPrefab;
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
					dialogPrefab_id = _input.ReadString();
					break;
				case 3:
					panelPrefab_id = _input.ReadString();
					break;
				case 4:
					title = _input.ReadString();
					break;
				case 5:
					cta = _input.ReadString();
					break;
				case 6:
					// Each element is read as a TutorialSlideItem, which handles its own keys 1 to
					// 3.
					items = (TutorialSlideItem[]) _input.ReadObjects(typeof(TutorialSlideItem));
					break;
				case 8:
					visibleItems = _input.ReadIntZ();
					break;
				case 9:
					ctaURL = _input.ReadString();
					break;
				default:
					// Key 7 has no case here and is skipped like any unknown key.
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			_output.Write(1, id);
			if (!string.IsNullOrEmpty(dialogPrefab_id))
			{
				_output.Write(2, dialogPrefab_id);
			}
			if (!string.IsNullOrEmpty(panelPrefab_id))
			{
				_output.Write(3, panelPrefab_id);
			}
			if (title != string.Empty)
			{
				_output.Write(4, title);
			}
			if (cta != string.Empty)
			{
				_output.Write(5, cta);
			}
			if (items != null)
			{
				_output.Write(6, items);
			}
			if (visibleItems != 0)
			{
				_output.WriteZ(8, visibleItems);
			}
			if (ctaURL != string.Empty)
			{
				_output.Write(9, ctaURL);
			}
		}
	}
}
