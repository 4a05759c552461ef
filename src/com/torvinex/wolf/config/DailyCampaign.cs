/*
 * Holds one daily campaign's settings and moves them to and from a keyed binary stream. ReadKey
 * fills one field per numeric key, and Write emits the same keys. Write skips most fields that
 * still hold their empty, zero or false value, so a reader falls back to the field initializers.
 * References to other config records are stored as id strings. The [JsonIgnore] properties turn
 * those ids into objects on first use by asking the GameConfig returned by GetDb, then cache them;
 * when GetDb gives null, every such property returns null.
 */
using raksha;
using JsonFx.Json;
using System.ComponentModel;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.config
{
	public class DailyCampaign : RakshaItem {
		public DailyCampaign() {}
		public DailyCampaign(RakshaRoot root) : base(root) {}
		
		public string id = string.Empty;
		[DefaultValue("")]
		public string name = string.Empty;
		[DefaultValue(TitanElementType.TitanElementFire)]
		public TitanElementType elementType;
		[JsonIgnore]
		public RequirementTemplate showRequirement {
			get {
				// The lookup runs only while nothing is cached and an id is set. A null from GetDb
				// or GetRequirementById leaves the cache empty, so the next read tries again. Once
				// an object is cached it is kept, even if showRequirement_id is reassigned later.
				if (_showRequirement == null && !string.IsNullOrEmpty(showRequirement_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_showRequirement = db.GetRequirementById(showRequirement_id);
					}
				}
				return _showRequirement;
			}
		}
		[DefaultValue("")]
		public string showRequirement_id = string.Empty;
		private RequirementTemplate _showRequirement;
		[JsonIgnore]
		public RequirementTemplate playRequirement {
			get {
				if (_playRequirement == null && !string.IsNullOrEmpty(playRequirement_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_playRequirement = db.GetRequirementById(playRequirement_id);
					}
				}
				return _playRequirement;
			}
		}
		[DefaultValue("")]
		public string playRequirement_id = string.Empty;
		private RequirementTemplate _playRequirement;
		[DefaultValue("")]
		public string overlayColour = string.Empty;
		[JsonIgnore]
		public CanvasConfig canvas {
			get {
				if (_canvas == null && !string.IsNullOrEmpty(canvas_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_canvas = db.GetCanvaseById(canvas_id);
					}
				}
				return _canvas;
			}
		}
		[DefaultValue("")]
		public string canvas_id = string.Empty;
		private CanvasConfig _canvas;
		[JsonIgnore]
		public TutorialSlide infoSlide {
			get {
				if (_infoSlide == null && !string.IsNullOrEmpty(infoSlide_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_infoSlide = db.GetTutorialSlideById(infoSlide_id);
					}
				}
				return _infoSlide;
			}
		}
		[DefaultValue("")]
		public string infoSlide_id = string.Empty;
		private TutorialSlide _infoSlide;
		[DefaultValue("")]
		public string description = string.Empty;
		[DefaultValue(0f)]
		public float mapPositionX;
		[DefaultValue(0f)]
		public float mapPositionY;
		/// <summary>
		/// Starts as an empty array, so a campaign whose data has no key 12 still has an array to
		/// iterate.
		/// </summary>
		public BaseReward[] rewards = new BaseReward[0];
		[DefaultValue(false)]
		public bool enabled;
		[JsonIgnore]
		public PerkTemplate[] completedPerks {
			get {
				// Unlike the single-id lookups, this one has no empty check. With
				// completedPerks_id an empty array the list lookup still runs, and its result is
				// cached only when it is not null.
				if (_completedPerks == null) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_completedPerks = db.GetPerksList(completedPerks_id);
					}
				}
				return _completedPerks;
			}
		}
		public string[] completedPerks_id = new string[0];
		private PerkTemplate[] _completedPerks;
		[DefaultValue("")]
		public string overrideWall_id = string.Empty;
		[JsonIgnore]
		public UnityAsset overrideWall {
			get {
				if (_overrideWall == null && !string.IsNullOrEmpty(overrideWall_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_overrideWall = db.GetUnityAssetById(overrideWall_id);
					}
				}
				return _overrideWall;
			}
		}
		private UnityAsset _overrideWall;
		[DefaultValue("")]
		public string alertImage_id = string.Empty;
		[JsonIgnore]
		public UnityAsset alertImage {
			get {
				if (_alertImage == null && !string.IsNullOrEmpty(alertImage_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_alertImage = db.GetUnityAssetById(alertImage_id);
					}
				}
				return _alertImage;
			}
		}
		private UnityAsset _alertImage;
		[DefaultValue("")]
		public string alertBackground_id = string.Empty;
		[JsonIgnore]
		public UnityAsset alertBackground {
			get {
				if (_alertBackground == null && !string.IsNullOrEmpty(alertBackground_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_alertBackground = db.GetUnityAssetById(alertBackground_id);
					}
				}
				return _alertBackground;
			}
		}
		private UnityAsset _alertBackground;
		[DefaultValue("")]
		public string alertHeading = string.Empty;
		[DefaultValue("")]
		public string alertText = string.Empty;
		[DefaultValue("")]
		public string avatarImage_id = string.Empty;
		[JsonIgnore]
		public UnityAsset avatarImage {
			get {
				if (_avatarImage == null && !string.IsNullOrEmpty(avatarImage_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_avatarImage = db.GetUnityAssetById(avatarImage_id);
					}
				}
				return _avatarImage;
			}
		}
		private UnityAsset _avatarImage;
		[DefaultValue("")]
		public string titanReward_id = string.Empty;
		[JsonIgnore]
		public TitanTemplate titanReward {
			get {
				if (_titanReward == null && !string.IsNullOrEmpty(titanReward_id)) {
					GameConfig db = GetDb<GameConfig>();
					if (db != null) {
						_titanReward = db.GetTitanById(titanReward_id);
					}
				}
				return _titanReward;
			}
		}
		private TitanTemplate _titanReward;
	
		/// <summary>
		/// Handles one field key at a time, and each case overwrites one field. Keys 12 and 14
		/// replace the whole array rather than appending to it. Unlisted keys are skipped, so data
		/// carrying extra keys still loads.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					name = _input.ReadString();
					break;
				case 3:
					elementType = (TitanElementType)_input.ReadUint();
					break;
				case 4:
					showRequirement_id = _input.ReadString();
					break;
				case 5:
					playRequirement_id = _input.ReadString();
					break;
				case 6:
					overlayColour = _input.ReadString();
					break;
				case 7:
					canvas_id = _input.ReadString();
					break;
				case 8:
					infoSlide_id = _input.ReadString();
					break;
				case 9:
					description = _input.ReadString();
					break;
				case 10:
					mapPositionX = _input.ReadFloat();
					break;
				case 11:
					mapPositionY = _input.ReadFloat();
					break;
				case 12:
					// Each element is created through BaseReward.ReadAndCreate rather than as one
					// fixed type.
					rewards = (BaseReward[])_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate);
					break;
				case 13:
					enabled = _input.ReadBool();
					break;
				case 14:
					completedPerks_id = _input.ReadStrings();
					break;
				case 15:
					overrideWall_id = _input.ReadString();
					break;
				case 16:
					alertImage_id = _input.ReadString();
					break;
				case 17:
					alertBackground_id = _input.ReadString();
					break;
				case 18:
					alertHeading = _input.ReadString();
					break;
				case 19:
					alertText = _input.ReadString();
					break;
				case 20:
					avatarImage_id = _input.ReadString();
					break;
				case 21:
					titanReward_id = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}

		/// <summary>
		/// Writes keys in ascending order. Key 1 (id) and key 14 (completedPerks_id) are always
		/// written, and the rest only when set. For example, a campaign with enabled false and
		/// mapPositionX 0 emits neither key 13 nor key 10, and reading it back leaves both at their
		/// initial values.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			_output.Write(1, id);
			// Only an exact empty string counts as unset here, whereas the id fields are checked
			// with IsNullOrEmpty.
			if (name != string.Empty) {
				_output.Write(2, name);
			}
			// Compares against the enum value whose underlying number is 0, which is also what a
			// new object holds, so an untouched elementType is not written.
			if (elementType != (TitanElementType)0) {
				_output.Write(3, (uint)elementType);
			}
			if (!string.IsNullOrEmpty(showRequirement_id)) {
				_output.Write(4, showRequirement_id);
			}
			if (!string.IsNullOrEmpty(playRequirement_id)) {
				_output.Write(5, playRequirement_id);
			}
			if (!string.IsNullOrEmpty(overlayColour)) {
				_output.Write(6, overlayColour);
			}
			if (!string.IsNullOrEmpty(canvas_id)) {
				_output.Write(7, canvas_id);
			}
			if (!string.IsNullOrEmpty(infoSlide_id)) {
				_output.Write(8, infoSlide_id);
			}
			if (description != string.Empty) {
				_output.Write(9, description);
			}
			if (mapPositionX != 0f) {
				_output.Write(10, mapPositionX);
			}
			if (mapPositionY != 0f) {
				_output.Write(11, mapPositionY);
			}
			// A null rewards array is omitted, but an empty array is still passed to Write.
			if (rewards != null) {
				_output.Write(12, rewards);
			}
			if (enabled) {
				_output.Write(13, enabled);
			}
			_output.Write(14, completedPerks_id);
			if (!string.IsNullOrEmpty(overrideWall_id)) {
				_output.Write(15, overrideWall_id);
			}
			if (!string.IsNullOrEmpty(alertImage_id)) {
				_output.Write(16, alertImage_id);
			}
			if (!string.IsNullOrEmpty(alertBackground_id)) {
				_output.Write(17, alertBackground_id);
			}
			if (alertHeading != string.Empty) {
				_output.Write(18, alertHeading);
			}
			if (alertText != string.Empty) {
				_output.Write(19, alertText);
			}
			if (!string.IsNullOrEmpty(avatarImage_id)) {
				_output.Write(20, avatarImage_id);
			}
			if (!string.IsNullOrEmpty(titanReward_id)) {
				_output.Write(21, titanReward_id);
			}
		}
	}
}
