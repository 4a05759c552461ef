/*
 * Defines four effect settings records, each of which reads itself from keyed binary input and
 * writes itself back. TickingEffect and TimedAbilityEffect store ability ids as string arrays and
 * turn them into AbilityTemplate arrays through GameConfig on first access. TimedAbilityEffect
 * also nests a list of TimedAbilityEffectTiming entries, each with its own ability ids and target
 * filters. TimeReverserEffect holds plain values only. In every class, ReadKey skips keys it does
 * not know, and Write leaves out scalar fields that equal their initial value, so a reader that
 * starts from a fresh object gets them back.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class TickingEffect : RakshaItem
	{
		private AbilityTemplate[] _abilities;
		
		[DefaultValueAttribute(0f)]
		public float intervalSeconds;
		
		[DefaultValueAttribute(null)]
		public DamageInfo damage;
		
		/// <summary>
		/// Written under key 3 on every Write, even when the array is empty, unlike the scalar
		/// fields.
		/// </summary>
		public string[] abilities_id = new string[0];
		
		[DefaultValueAttribute(true)]
		public bool useOriginalCaster = true;
		
		public TickingEffect(){}
		public TickingEffect(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public AbilityTemplate[] abilities 
		{
			get
			{
				// Unlike the single-asset lookups in this namespace, there is no empty-id check,
				// so the list lookup runs even for an empty array. The cache is not cleared when
				// abilities_id is reassigned, so the array reflects the ids present at first
				// access and ReadKey must finish before then.
				if(_abilities == null)
				{
					GameConfig tempDB_abilities = GetDb<GameConfig>();
					if(tempDB_abilities != null)
						_abilities = tempDB_abilities.GetAbilitiesList(abilities_id);
				}
				return _abilities;
			}
		}
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					intervalSeconds = _input.ReadFloat();
					break;
				case 2:
					// ReadObject builds a DamageInfo from the nested message, and Write casts it
					// back to ProtoItem for key 2.
					damage = (DamageInfo)_input.ReadObject(typeof(DamageInfo));
					break;
				case 3:
					abilities_id = _input.ReadStrings();
					break;
				case 4:
					useOriginalCaster = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			if(intervalSeconds != 0f)
				_output.Write(1U, intervalSeconds);
			if(damage != null)
				_output.Write(2U, (ProtoItem)damage);
			_output.Write(3U, abilities_id);
			// Only false is written, because a fresh object already starts at true.
			if(useOriginalCaster != true)
				_output.Write(4U, useOriginalCaster);
		}
	}
	public class TimedAbilityEffect : RakshaItem
	{
		private AbilityTemplate[] _fallbackAbility;
		
		public TimedAbilityEffectTiming[] timings = new TimedAbilityEffectTiming[0];
		
		public string[] fallbackAbility_id = new string[0];
		
		public TimedAbilityEffect(){}
		public TimedAbilityEffect(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public AbilityTemplate[] fallbackAbility 
		{
			get
			{
				if(_fallbackAbility == null)
				{
					GameConfig tempDB_fallbackAbility = GetDb<GameConfig>();
					if(tempDB_fallbackAbility != null)
						_fallbackAbility = tempDB_fallbackAbility.GetAbilitiesList(fallbackAbility_id);
				}
				return _fallbackAbility;
			}
		}
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					timings = (TimedAbilityEffectTiming[])_input.ReadObjects(typeof(TimedAbilityEffectTiming));
					break;
				case 2:
					fallbackAbility_id = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			// A null timings array writes nothing, so a reader keeps its empty initial array.
			if(timings != null)
				_output.Write(1U, timings);
			_output.Write(2U, fallbackAbility_id);
		}
	}
	public class TimedAbilityEffectTiming : RakshaItem
	{
		private AbilityTemplate[] _abilities;
		
		[DefaultValueAttribute(0f)]
		public float minTime;
		
		[DefaultValueAttribute(0f)]
		public float targetableRange;
		
		[DefaultValueAttribute(0L)]
		public uint targetableCount;
		
		public string[] abilities_id = new string[0];
		
		public string[] targetableFlags = new string[0];
		
		public string[] notTargetableFlags = new string[0];
		
		public TimedAbilityEffectTiming(){}
		public TimedAbilityEffectTiming(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public AbilityTemplate[] abilities 
		{
			get
			{
				if(_abilities == null)
				{
					GameConfig tempDB_abilities = GetDb<GameConfig>();
					if(tempDB_abilities != null)
						_abilities = tempDB_abilities.GetAbilitiesList(abilities_id);
				}
				return _abilities;
			}
		}
		/// <summary>
		/// Keys do not follow declaration order: targetableFlags is key 3 and targetableRange is
		/// key 4, so new cases must go by key number, not by field position.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					minTime = _input.ReadFloat();
					break;
				case 2:
					abilities_id = _input.ReadStrings();
					break;
				case 3:
					targetableFlags = _input.ReadStrings();
					break;
				case 4:
					targetableRange = _input.ReadFloat();
					break;
				case 5:
					targetableCount = _input.ReadUint();
					break;
				case 6:
					notTargetableFlags = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			if(minTime != 0f)
				_output.Write(1U, minTime);
			// Every Write emits the three string arrays (keys 2, 3 and 6), while minTime,
			// targetableRange and targetableCount are left out when they are zero.
			_output.Write(2U, abilities_id);
			_output.Write(3U, targetableFlags);
			if(targetableRange != 0f)
				_output.Write(4U, targetableRange);
			if(targetableCount != 0)
				_output.Write(5U, targetableCount);
			_output.Write(6U, notTargetableFlags);
		}
	}
	public class TimeReverserEffect : RakshaItem
	{
		[DefaultValueAttribute(0f)]
		public float recLength;
		
		[DefaultValueAttribute(0f)]
		public float recFreq;
		
		[DefaultValueAttribute(false)]
		public bool reverseHealth;
		
		[DefaultValueAttribute(false)]
		public bool reversePos;
		
		[DefaultValueAttribute("")]
		public string commandTag = string.Empty;
		
		public TimeReverserEffect(){}
		public TimeReverserEffect(RakshaRoot root) : base (root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				// commandTag is key 1 even though it is declared last; the key numbers, not field
				// order, define the format.
				case 1:
					commandTag = _input.ReadString();
					break;
				case 2:
					recLength = _input.ReadFloat();
					break;
				case 3:
					recFreq = _input.ReadFloat();
					break;
				case 4:
					reverseHealth = _input.ReadBool();
					break;
				case 5:
					reversePos = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			if(!string.IsNullOrEmpty(commandTag))
				_output.Write(1U, commandTag);
			if(recLength != 0f)
				_output.Write(2U, recLength);
			if(recFreq != 0f)
				_output.Write(3U, recFreq);
			// The bools are written only when true, which matches their false default.
			if(reverseHealth)
				_output.Write(4U, reverseHealth);
			if(reversePos)
				_output.Write(5U, reversePos);
		}
	}
}
