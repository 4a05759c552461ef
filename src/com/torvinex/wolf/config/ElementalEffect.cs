/*
 * Holds an elemental effect's settings: two mana numbers, two multipliers and three lists of ids
 * naming effects and abilities. ReadKey and Write move them by key. Three properties resolve each
 * id list into templates through GameConfig on first access and cache the arrays.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	public class ElementalEffect : RakshaItem
	{
		[DefaultValue(0f)]
		public float manaRange;
		
		[DefaultValue(0u)]
		public uint maxMana;
		  
		/// <summary>
		/// The three id arrays start empty rather than null; ReadStrings replaces the whole array,
		/// so a repeated key keeps only the last list.
		/// </summary>
		public string[] fullManaEffect_id = new string[0];
		
		public string[] fullManaDeathAbility_id = new string[0];
		
		public string[] normalManaDeathAbility_id = new string[0];
		
		[DefaultValue(0f)]
		public float dmgIncreaseMultiplier;
		
		[DefaultValue(0f)]
		public float speedIncreaseMultiplier;
		
		private EffectTemplate[] _fullManaEffect;
		
		private AbilityTemplate[] _fullManaDeathAbility;
		
		private AbilityTemplate[] _normalManaDeathAbility;
		
		public ElementalEffect() 
		{
		}
		
		public ElementalEffect(RakshaRoot root) : base(root) 
		{
		}
		 
	    [JsonIgnore] 
		public EffectTemplate[] fullManaEffect
		{
			get { 
				// Unlike the single-id lookups, there is no empty check here: an empty id array is
				// still passed to GetEffectsList. The result is cached once it is non-null, so
				// later changes to fullManaEffect_id don't change what this returns.
				if (_fullManaEffect == null)
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_fullManaEffect = gameConfig.GetEffectsList(fullManaEffect_id);
				}
				return _fullManaEffect;
			}
		}
	    [JsonIgnore] 
		public AbilityTemplate[] fullManaDeathAbility
		{
			get { 
				// Same pattern as fullManaEffect, through GetAbilitiesList; normalManaDeathAbility
				// below works the same way.
				if (_fullManaDeathAbility == null)
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_fullManaDeathAbility = gameConfig.GetAbilitiesList(fullManaDeathAbility_id);
				}
				return _fullManaDeathAbility;
			}
		}
	    [JsonIgnore] 
		public AbilityTemplate[] normalManaDeathAbility
		{
			get { 
				if (_normalManaDeathAbility == null)
				{
					var gameConfig = GetDb<GameConfig>();
					if (gameConfig != null) 
						_normalManaDeathAbility = gameConfig.GetAbilitiesList(normalManaDeathAbility_id);
				}
				return _normalManaDeathAbility;
			}
		}
		
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			// Numeric settings use keys 1, 2, 5 and 6 and the id lists use 10 to 12; keys 3, 4 and
			// 7 to 9 fall to Skip.
			switch (_key)
			{
				case 1:
					manaRange = _input.ReadFloat();
					break;
				case 2:
					maxMana = _input.ReadUint();
					break;
				case 5:
					dmgIncreaseMultiplier = _input.ReadFloat();
					break;
				case 6:
					speedIncreaseMultiplier = _input.ReadFloat();
					break;
				case 10:
					fullManaEffect_id = _input.ReadStrings();
					break;
				case 11:
					fullManaDeathAbility_id = _input.ReadStrings();
					break;
				case 12:
					normalManaDeathAbility_id = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
        public override void Write(ProtoOutput _output)
        {
            if (manaRange != 0f) _output.Write(1, manaRange);
            if (maxMana != 0u) _output.Write(2, maxMana);
            if (dmgIncreaseMultiplier != 0f) _output.Write(5, dmgIncreaseMultiplier);
            if (speedIncreaseMultiplier != 0f) _output.Write(6, speedIncreaseMultiplier);
            // The id arrays are written with no default check, unlike the numbers above, so keys
            // 10 to 12 appear even for empty lists.
            _output.Write(10, fullManaEffect_id);
            _output.Write(11, fullManaDeathAbility_id);
            _output.Write(12, normalManaDeathAbility_id);
		}
    }
}
