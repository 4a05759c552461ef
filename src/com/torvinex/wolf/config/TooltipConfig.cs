/*
 * Holds tooltip title, description, an action list, ctaText and a prefab reference, keyed by a
 * string id. ReadKey and Write map these to keys 1 to 6, with Write skipping empty strings and a
 * null action list, and the prefab property resolves prefab_id to a UnityAsset through GameConfig
 * on first access.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TooltipConfig : RakshaItem
	{
		private UnityAsset _prefab;

		public TooltipConfig()
		{
		}

		public TooltipConfig(RakshaRoot root) : base(root)
		{
		}

		[JsonIgnore]
		public UnityAsset prefab
		{
			get
			{
				// An empty prefab_id yields null without any lookup; a null result or missing
				// GameConfig leaves the cache null, so the next get tries again.
				if (_prefab == null && !string.IsNullOrEmpty(prefab_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_prefab = db.GetUnityAssetById(prefab_id);
					}
				}
				return _prefab;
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
					title = _input.ReadString();
					break;
				case 3:
					description = _input.ReadString();
					break;
				case 4:
					// Each element is built by BaseAction.ReadAndCreate, passed as the factory,
					// rather than by the plain typeof overload used for other arrays.
					actions = (BaseAction[]) _input.ReadObjects(typeof(BaseAction), new Func<ProtoInput, object>(BaseAction.ReadAndCreate));
					break;
				case 5:
					prefab_id = _input.ReadString();
					break;
				case 6:
					ctaText = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id))
			{
				_output.Write(1, id);
			}
			if (title != string.Empty)
			{
				_output.Write(2, title);
			}
			if (description != string.Empty)
			{
				_output.Write(3, description);
			}
			if (actions != null)
			{
				_output.Write(4, actions);
			}
			if (!string.IsNullOrEmpty(prefab_id))
			{
				_output.Write(5, prefab_id);
			}
			if (ctaText != string.Empty)
			{
				_output.Write(6, ctaText);
			}
		}

		[DefaultValue("")]
		public string id = string.Empty;
		[DefaultValue("")]
		public string title = string.Empty;
		[DefaultValue("")]
		public string description = string.Empty;
		public BaseAction[] actions = new BaseAction[0];
		[DefaultValue("")]
		public string prefab_id = string.Empty;
		[DefaultValue("")]
		public string ctaText = string.Empty;
	}
}
