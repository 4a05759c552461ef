/*
 * Describes a stat shown for an entity: name, icon, number and maximum, alternative text, kind,
 * tooltip, two flags and nested sub-stats of the same type, so stats can form a tree. Fields go
 * through keys 1 to 10, with defaults left out of the output. The icon asset is fetched from
 * GameConfig on first access and cached.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class EntityStat : RakshaItem
	{
		[DefaultValue("")]
		public string name = string.Empty;
		
		[DefaultValue("")]
		public string icon_id = string.Empty;
		
		[DefaultValue(0f)]
		public float value;
		
		[DefaultValue("")]
		public string textValue = string.Empty;
		
		[DefaultValue(0f)]
		public float maxValue;
		
		/// <summary>
		/// Number is both the initializer and the value Write omits, so a stream without key 6
		/// reads back as Number.
		/// </summary>
		[DefaultValue(EntityStatType.Number)]
		public EntityStatType type = EntityStatType.Number;
		
		[DefaultValue("")]
		public string tooltip = string.Empty;
		
		/// <summary>
		/// Each entry is itself an EntityStat read with ReadObjects; Write emits the array whenever
		/// it isn't null, so an empty list is still written.
		/// </summary>
		public EntityStat[] subStats = new EntityStat[0];
		
		[DefaultValue(false)]
		public bool modifiedByEffect;
		
		[DefaultValue(false)]
		public bool lessIsBetter;
		
		private UnityAsset _icon;
		
		public EntityStat() 
		{
		}
		
		public EntityStat(RakshaRoot root) : base(root) 
		{
		}
		 
	    [JsonIgnore] 
		public UnityAsset icon
		{
			get { 
				// Only a non-null result is cached; an empty icon_id returns null without a
				// lookup.
				if (_icon == null && !string.IsNullOrEmpty(icon_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_icon = gameConfig.GetUnityAssetById(icon_id);
				}
				return _icon;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1:
					name = _input.ReadString();
					break;
				case 2:
					icon_id = _input.ReadString();
					break;
				case 3:
					value = _input.ReadFloat();
					break;
				case 4:
					textValue = _input.ReadString();
					break;
				case 5:
					maxValue = _input.ReadFloat();
					break;
				case 6:
					type = (EntityStatType)_input.ReadUint();
					break;
				case 7:
					tooltip = _input.ReadString();
					break;
				case 8:
					subStats = (EntityStat[])_input.ReadObjects(typeof(EntityStat));
					break;
				case 9:
					modifiedByEffect = _input.ReadBool();
					break;
				case 10:
					lessIsBetter = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            if (name != string.Empty) _output.Write(1, name);
            if (!string.IsNullOrEmpty(icon_id)) _output.Write(2, icon_id);
            if (value != 0f) _output.Write(3, value);
            if (textValue != string.Empty) _output.Write(4, textValue);
            if (maxValue != 0f) _output.Write(5, maxValue);
            if (type != EntityStatType.Number) _output.Write(6, (uint)type);
            if (!string.IsNullOrEmpty(tooltip)) _output.Write(7, tooltip);
            if (subStats != null) _output.Write(8, subStats);
            // The flags are written only when true; a read without keys 9 or 10 leaves them false.
            if (modifiedByEffect) _output.Write(9, modifiedByEffect);
            if (lessIsBetter) _output.Write(10, lessIsBetter);
		}
    }
}
