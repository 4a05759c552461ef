/*
 * Holds one effect's settings as a record that is read from and written to a keyed stream, with
 * string ids that are turned into objects from the GameConfig database later. ReadKey maps each
 * incoming numbered key to one field and skips any key it doesn't know. Write emits the same
 * numbers and leaves out fields still at their default, so a field whose key never arrives keeps
 * its initializer value after a read. Three id fields are resolved on demand by the read-only
 * overlay, feedbackGroup and overlayPool properties. Each property caches its result in a private
 * field that later calls reuse.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class EffectTemplate : RakshaItem
	{
		/// <summary>
		/// Key 1; an empty id is never written, so reading a stream without key 1 leaves it empty.
		/// </summary>
		[DefaultValue("")]
		public string id = string.Empty;
		
		/// <summary>
		/// Key 3; null means no time range, and nothing is written for it.
		/// </summary>
		[DefaultValue(null)]
		public FloatRange effectTime;
		
		/// <summary>
		/// priority (key 4) and stacks (key 5) are read with ReadIntZ and written with WriteZ; the
		/// two sides must stay paired, and zero is omitted because a read without the key already
		/// leaves 0.
		/// </summary>
		[DefaultValue(0)]
        public int priority;
		
		[DefaultValue(0)]
		public int stacks;
		
		[DefaultValue("")]
		public string stackKey = string.Empty;
		
		[DefaultValue("")]
		public string resistibleType = string.Empty;
		
		[DefaultValue("")]
		public string soundKey = string.Empty;

		/// <summary>
		/// overlay_id, feedbackGroup_id and overlayPool_id travel under keys 20, 113 and 120; they
		/// are only lookup keys into GameConfig, turned into objects by the properties below.
		/// </summary>
		[DefaultValue("")]
		public string overlay_id = string.Empty;
		
		[DefaultValue("")]
		public string feedbackGroup_id = string.Empty;
		
		[DefaultValue("")]
		public string overlayPool_id = string.Empty;
		
		/// <summary>
		/// Each sub-effect from here on is an optional nested object with its own key from 100 to
		/// 126, except 113 and 120, which carry ids. Null means the template lacks that part and
		/// nothing is written for it, and nothing here stops several being set at once.
		/// </summary>
		[DefaultValue(null)]
		public TickingEffect tickingEffect;
		
		[DefaultValue(null)]
		public DamageModifierEffect dmgProductionModifier;
		
		[DefaultValue(null)]
		public DamageModifierEffect dmgReceivingModifier;
		
		[DefaultValue(null)]
		public AreaEffect areaEffect;
		
		[DefaultValue(null)]
		public StunEffect stunEffect;
		
		[DefaultValue(null)]
		public SpeedEffect speedEffect;
		
		[DefaultValue(null)]
		public ResistEffect resistEffect;
		
		[DefaultValue(null)]
		public PreferenceEffect preferenceEffect;
		
		[DefaultValue(null)]
		public AbilityOnDestroyEffect abilityOnDestroyEffect;
		
		[DefaultValue(null)]
		public ElementalEffect elementalEffect;
		
		[DefaultValue(null)]
		public TimedAbilityEffect timedAbilityEffect;
		
		[DefaultValue(null)]
		public AbilityOnHealthEffect abilityOnHealthEffect;
		
		[DefaultValue(null)]
		public SwitchOwnerEffect switchOwnerEffect;
		
		[DefaultValue(null)]
		public ModifyTagEffect modifyTagEffect;
		
		[DefaultValue(null)]
		public ReflectDmgEffect reflectDmgEffect;
		
		[DefaultValue(null)]
		public SleepingGuardEffect sleepingGuardEffect;
		
		[DefaultValue(null)]
		public DisruptEffect disruptEffect;
		
		[DefaultValue(null)]
		public BombRunnerEffect bombRunnerEffect;
		
		[DefaultValue(null)]
		public BonusHealthEffect bonusHealth;
		
		[DefaultValue(null)]
		public AbsorbSpellCastEffect absorbSpellCast;
		
		[DefaultValue(null)]
		public TimeReverserEffect timeReverser;
		
		[DefaultValue(null)]
		public MinHealthEffect minHealth;
		
		[DefaultValue(null)]
		public AverageHealthEffect averageHealth;
		
		[DefaultValue(null)]
		public AbsorbSpellBoost absorbSpellBoost;
		
		[DefaultValue(null)]
		public RangeModifierEffect rangeModifierEffect;
		
		/// <summary>
		/// Start null on every construction and are filled by the properties on the first lookup
		/// that returns something.
		/// </summary>
		private UnityAsset _overlay; // not persistable
		private FeedbackGroup _feedbackGroup; // not persistable
		private AssetPoolConfig _overlayPool; // not persistable
		
		public EffectTemplate() 
		{
		}
		
		/// <summary>
		/// Both constructors only forward to RakshaItem; fields keep their initializers either way.
		/// </summary>
		public EffectTemplate(RakshaRoot root) : base(root) 
		{
		}
		
	    [JsonIgnore]
		public UnityAsset overlay
		{
			// The lookup runs only while the cache is null and overlay_id is non-empty. A null
			// database or a null result leaves the cache null, so the next read tries again. Once
			// set, the cached asset is returned even if overlay_id changes later. Example:
			// overlay_id "" returns null without calling GetDb.
			get { 
				if (_overlay == null && !string.IsNullOrEmpty(overlay_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_overlay = gameConfig.GetUnityAssetById(overlay_id);
				}
				return _overlay;
			}
		}
		
	    [JsonIgnore]
		public FeedbackGroup feedbackGroup
		{
			get { 
				// Same caching rule as overlay, through GetFeedbackGroupById.
				if (_feedbackGroup == null && !string.IsNullOrEmpty(feedbackGroup_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_feedbackGroup = gameConfig.GetFeedbackGroupById(feedbackGroup_id);
				}
				return _feedbackGroup;
			}
		}
		
	    [JsonIgnore]
		public AssetPoolConfig overlayPool
		{
			get { 
				// Same caching rule as overlay, through GetPoolById; an empty overlayPool_id
				// returns null without any lookup.
				if (_overlayPool == null && !string.IsNullOrEmpty(overlayPool_id))
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_overlayPool = gameConfig.GetPoolById(overlayPool_id);
				}
				return _overlayPool;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			// Key numbers are not contiguous: 2 and 9 to 19 have no case, and 113 and 120 sit
			// among the nested effects yet hold strings. Adding a field means adding a case here
			// and a Write line with the same number.
			switch (_key)
			{
				case 1:
					id = _input.ReadString();
					break;
				case 3:
					// ReadObject is told the concrete type and the result is cast back, so the
					// type passed must match the field's type or the cast fails.
					effectTime = (FloatRange)_input.ReadObject(typeof(FloatRange));
					break;
				case 4:
					priority = _input.ReadIntZ();
					break;
				case 5:
					stacks = _input.ReadIntZ();
					break;
				case 6:
					stackKey = _input.ReadString();
					break;
				case 7:
					resistibleType = _input.ReadString();
					break;
				case 8:
					soundKey = _input.ReadString();
					break;
				case 20:
					overlay_id = _input.ReadString();
					break;
				case 100:
					// Each case assigns outright, so if a key appears twice the last value wins.
					tickingEffect = (TickingEffect)_input.ReadObject(typeof(TickingEffect));
					break;
				case 101:
					dmgProductionModifier = (DamageModifierEffect)_input.ReadObject(typeof(DamageModifierEffect));
					break;
				case 102:
					dmgReceivingModifier = (DamageModifierEffect)_input.ReadObject(typeof(DamageModifierEffect));
					break;
				case 103:
					areaEffect = (AreaEffect)_input.ReadObject(typeof(AreaEffect));
					break;
				case 104:
					stunEffect = (StunEffect)_input.ReadObject(typeof(StunEffect));
					break;
				case 105:
					speedEffect = (SpeedEffect)_input.ReadObject(typeof(SpeedEffect));
					break;
				case 106:
					resistEffect = (ResistEffect)_input.ReadObject(typeof(ResistEffect));
					break;
				case 107:
					preferenceEffect = (PreferenceEffect)_input.ReadObject(typeof(PreferenceEffect));
					break;
				case 108:
					abilityOnDestroyEffect = (AbilityOnDestroyEffect)_input.ReadObject(typeof(AbilityOnDestroyEffect));
					break;
				case 109:
					elementalEffect = (ElementalEffect)_input.ReadObject(typeof(ElementalEffect));
					break;
				case 110:
					timedAbilityEffect = (TimedAbilityEffect)_input.ReadObject(typeof(TimedAbilityEffect));
					break;
				case 111:
					abilityOnHealthEffect = (AbilityOnHealthEffect)_input.ReadObject(typeof(AbilityOnHealthEffect));
					break;
				case 112:
					switchOwnerEffect = (SwitchOwnerEffect)_input.ReadObject(typeof(SwitchOwnerEffect));
					break;
				case 113:
					feedbackGroup_id = _input.ReadString();
					break;
				case 114:
					modifyTagEffect = (ModifyTagEffect)_input.ReadObject(typeof(ModifyTagEffect));
					break;
				case 115:
					reflectDmgEffect = (ReflectDmgEffect)_input.ReadObject(typeof(ReflectDmgEffect));
					break;
				case 116:
					sleepingGuardEffect = (SleepingGuardEffect)_input.ReadObject(typeof(SleepingGuardEffect));
					break;
				case 117:
					disruptEffect = (DisruptEffect)_input.ReadObject(typeof(DisruptEffect));
					break;
				case 118:
					bombRunnerEffect = (BombRunnerEffect)_input.ReadObject(typeof(BombRunnerEffect));
					break;
				case 119:
					bonusHealth = (BonusHealthEffect)_input.ReadObject(typeof(BonusHealthEffect));
					break;
				case 120:
					overlayPool_id = _input.ReadString();
					break;
				case 121:
					absorbSpellCast = (AbsorbSpellCastEffect)_input.ReadObject(typeof(AbsorbSpellCastEffect));
					break;
				case 122:
					timeReverser = (TimeReverserEffect)_input.ReadObject(typeof(TimeReverserEffect));
					break;
				case 123:
					minHealth = (MinHealthEffect)_input.ReadObject(typeof(MinHealthEffect));
					break;
				case 124:
					averageHealth = (AverageHealthEffect)_input.ReadObject(typeof(AverageHealthEffect));
					break;
				case 125:
					absorbSpellBoost = (AbsorbSpellBoost)_input.ReadObject(typeof(AbsorbSpellBoost));
					break;
				case 126:
					rangeModifierEffect = (RangeModifierEffect)_input.ReadObject(typeof(RangeModifierEffect));
					break;
				default:
					// Skip consumes the unknown value so the read continues at the next key
					// instead of misreading it as part of a known field.
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            // Each field is written only when it differs from its default (empty string, zero or
            // null), matching the DefaultValue attributes, so a written-then-read template comes
            // back with the same values.
            if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
            if (effectTime != null) _output.Write(3, effectTime);
            if (priority != 0) _output.WriteZ(4, priority);
            if (stacks != 0) _output.WriteZ(5, stacks);
            if (!string.IsNullOrEmpty(stackKey)) _output.Write(6, stackKey);
            if (!string.IsNullOrEmpty(resistibleType)) _output.Write(7, resistibleType);
            if (!string.IsNullOrEmpty(soundKey)) _output.Write(8, soundKey);
            // Lines follow key order rather than declaration order, which is why feedbackGroup_id
            // (113) and overlayPool_id (120) sit among the nested effects.
            if (!string.IsNullOrEmpty(overlay_id)) _output.Write(20, overlay_id);
            if (tickingEffect != null) _output.Write(100, tickingEffect);
            if (dmgProductionModifier != null) _output.Write(101, dmgProductionModifier);
            if (dmgReceivingModifier != null) _output.Write(102, dmgReceivingModifier);
            if (areaEffect != null) _output.Write(103, areaEffect);
            if (stunEffect != null) _output.Write(104, stunEffect);
            if (speedEffect != null) _output.Write(105, speedEffect);
            if (resistEffect != null) _output.Write(106, resistEffect);
            if (preferenceEffect != null) _output.Write(107, preferenceEffect);
            if (abilityOnDestroyEffect != null) _output.Write(108, abilityOnDestroyEffect);
            if (elementalEffect != null) _output.Write(109, elementalEffect);
            if (timedAbilityEffect != null) _output.Write(110, timedAbilityEffect);
            if (abilityOnHealthEffect != null) _output.Write(111, abilityOnHealthEffect);
            if (switchOwnerEffect != null) _output.Write(112, switchOwnerEffect);
            if (!string.IsNullOrEmpty(feedbackGroup_id)) _output.Write(113, feedbackGroup_id);
            if (modifyTagEffect != null) _output.Write(114, modifyTagEffect);
            if (reflectDmgEffect != null) _output.Write(115, reflectDmgEffect);
            if (sleepingGuardEffect != null) _output.Write(116, sleepingGuardEffect);
            if (disruptEffect != null) _output.Write(117, disruptEffect);
            if (bombRunnerEffect != null) _output.Write(118, bombRunnerEffect);
            if (bonusHealth != null) _output.Write(119, bonusHealth);
            if (!string.IsNullOrEmpty(overlayPool_id)) _output.Write(120, overlayPool_id);
            if (absorbSpellCast != null) _output.Write(121, absorbSpellCast);
            if (timeReverser != null) _output.Write(122, timeReverser);
            if (minHealth != null) _output.Write(123, minHealth);
            if (averageHealth != null) _output.Write(124, averageHealth);
            if (absorbSpellBoost != null) _output.Write(125, absorbSpellBoost);
            if (rangeModifierEffect != null) _output.Write(126, rangeModifierEffect);
		}
    }
}
