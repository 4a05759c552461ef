/*
 * Extends EntityTemplate with troop settings and asset ids, and serializes them so that the
 * inherited EntityTemplate fields travel as a nested object under key 2 of this troop's own
 * record. The _wbase flag switches ReadKey and Write between the troop's fields and the base
 * class's fields while that nested object is processed. Six properties resolve the *_id strings
 * into UnityAsset, ScalingSprite and TroopView objects through GameConfig on first access and
 * cache them.
 */
namespace com.torvinex.wolf.config {
	using JsonFx.Json;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using raksha;

	public class TroopTemplate : EntityTemplate
	{
		/// <summary>
		/// id has no DefaultValue attribute, and Write emits it under key 1 even when empty.
		/// </summary>
		public string id = string.Empty;
		private UnityAsset _uiImage;
		[DefaultValue(1)]
		public int bannerSlotsRequired = 1;
		[DefaultValue("")]
		public string uiImage_id = string.Empty;
		private ScalingSprite _portrait;
		[DefaultValue("")]
		public string portrait_id = string.Empty;
		[DefaultValue(0)]
		public int offensivePower;
		[DefaultValue(100f)]
		public float buildingPathPointHealth = 100f;
		[DefaultValue(0f)]
		public float flightHeight;
		private UnityAsset _deploySquadFx;
		[DefaultValue("")]
		public string deploySquadFx_id = string.Empty;
		private UnityAsset _spawnFx;
		[DefaultValue("")]
		public string spawnFx_id = string.Empty;
		public AnimationTransition[] uiDetailAnimations = new AnimationTransition[0];
		private TroopView _view;
		[DefaultValue("")]
		public string view_id = string.Empty;
		private UnityAsset _detailPrefab;
		[DefaultValue("")]
		public string detailPrefab_id = string.Empty;
		/// <summary>
		/// True only while the nested base-class object under key 2 is being read or written; it
		/// routes ReadKey and Write to EntityTemplate.
		/// </summary>
		private bool _wbase;

		public TroopTemplate()
		{
		}

		public TroopTemplate(RakshaRoot root) : base(root)
		{
		}

		[JsonIgnore]
		public UnityAsset uiImage
		{
			get
			{
				// Resolved once: later changes to uiImage_id do not clear _uiImage, while a null
				// result or missing GameConfig is retried on the next get.
				if (_uiImage == null && !string.IsNullOrEmpty(uiImage_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_uiImage = db.GetUnityAssetById(uiImage_id);
					}
				}
				return _uiImage;
			}
		}

		[JsonIgnore]
		public ScalingSprite portrait
		{
			get
			{
				if (_portrait == null && !string.IsNullOrEmpty(portrait_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_portrait = db.GetScalingSpriteById(portrait_id);
					}
				}
				return _portrait;
			}
		}

		[JsonIgnore]
		public UnityAsset deploySquadFx
		{
			get
			{
				if (_deploySquadFx == null && !string.IsNullOrEmpty(deploySquadFx_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_deploySquadFx = db.GetUnityAssetById(deploySquadFx_id);
					}
				}
				return _deploySquadFx;
			}
		}

		[JsonIgnore]
		public UnityAsset spawnFx
		{
			get
			{
				if (_spawnFx == null && !string.IsNullOrEmpty(spawnFx_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_spawnFx = db.GetUnityAssetById(spawnFx_id);
					}
				}
				return _spawnFx;
			}
		}

		[JsonIgnore]
		public TroopView view
		{
			get
			{
				if (_view == null && !string.IsNullOrEmpty(view_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_view = db.GetTroopViewById(view_id);
					}
				}
				return _view;
			}
		}

		[JsonIgnore]
		public UnityAsset detailPrefab
		{
			get
			{
				if (_detailPrefab == null && !string.IsNullOrEmpty(detailPrefab_id))
				{
					GameConfig db = base.GetDb<GameConfig>();
					if (db != null)
					{
						_detailPrefab = db.GetUnityAssetById(detailPrefab_id);
					}
				}
				return _detailPrefab;
			}
		}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			// Inside the nested key-2 object, keys belong to EntityTemplate and are numbered apart
			// from the cases below.
			if (_wbase)
			{
				base.ReadKey(_key, _input);
			}
			else
			{
				switch (_key)
				{
					case 1:
						id = _input.ReadString();
						break;
					case 2:
						// Reads the nested object back into this same instance; while the flag is
						// set, ReadKey calls go to base.ReadKey. The reset is not in a finally
						// block, so if the read throws the flag stays set.
						_wbase = true;
						_input.ReadObject(this);
						_wbase = false;
						break;
					case 3:
						bannerSlotsRequired = _input.ReadIntZ();
						break;
					case 5:
						uiImage_id = _input.ReadString();
						break;
					case 6:
						portrait_id = _input.ReadString();
						break;
					case 7:
						offensivePower = _input.ReadIntZ();
						break;
					case 9:
						buildingPathPointHealth = _input.ReadFloat();
						break;
					case 11:
						flightHeight = _input.ReadFloat();
						break;
					case 12:
						deploySquadFx_id = _input.ReadString();
						break;
					case 13:
						spawnFx_id = _input.ReadString();
						break;
					// 0xe is key 14 and 0x15 is key 21, matching the literals 14 and 0x15 used in
					// Write.
					case 0xe:
						uiDetailAnimations = (AnimationTransition[]) _input.ReadObjects(typeof(AnimationTransition));
						break;
					case 20:
						view_id = _input.ReadString();
						break;
					case 0x15:
						detailPrefab_id = _input.ReadString();
						break;
					default:
						_input.Skip();
						break;
				}
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (_wbase)
			{
				base.Write(_output);
			}
			else
			{
				// The id is written first and without an empty check; the base fields then follow
				// as a nested object under key 2.
				_output.Write(1, id);
				_wbase = true;
				// With the flag set, any Write call on this instance during the nested write goes
				// to base.Write instead of this branch.
				_output.Write(2, this);
				_wbase = false;
				// bannerSlotsRequired and buildingPathPointHealth have non-zero defaults (1 and
				// 100f), so those values, not zero, are the ones left out.
				if (bannerSlotsRequired != 1)
				{
					_output.WriteZ(3, bannerSlotsRequired);
				}
				if (!string.IsNullOrEmpty(uiImage_id))
				{
					_output.Write(5, uiImage_id);
				}
				if (!string.IsNullOrEmpty(portrait_id))
				{
					_output.Write(6, portrait_id);
				}
				if (offensivePower != 0)
				{
					_output.WriteZ(7, offensivePower);
				}
				if (buildingPathPointHealth != 100f)
				{
					_output.Write(9, buildingPathPointHealth);
				}
				if (flightHeight != 0f)
				{
					_output.Write(11, flightHeight);
				}
				if (!string.IsNullOrEmpty(deploySquadFx_id))
				{
					_output.Write(12, deploySquadFx_id);
				}
				if (!string.IsNullOrEmpty(spawnFx_id))
				{
					_output.Write(13, spawnFx_id);
				}
				if (uiDetailAnimations != null)
				{
					_output.Write(14, uiDetailAnimations);
				}
				if (!string.IsNullOrEmpty(view_id))
				{
					_output.Write(20, view_id);
				}
				if (!string.IsNullOrEmpty(detailPrefab_id))
				{
					_output.Write(0x15, detailPrefab_id);
				}
			}
		}
	}
}
