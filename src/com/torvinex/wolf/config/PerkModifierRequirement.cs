/*
 * Pairs a PerkModifierType with an optional FloatRange for a requirement and serializes both in a
 * block nested under key 28 after the RequirementTemplate fields. During the nested
 * ReadObject(this) call _wbase is true, so keys 1 and 2 reach this class's switch, and Write uses
 * the same flag so its nested pass writes just these two fields.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class PerkModifierRequirement : RequirementTemplate
	{
		public PerkModifierRequirement()
		{
		}

		public PerkModifierRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(PerkModifierType.Unassigned)]
		public PerkModifierType perkModifier;
		[DefaultValue(null)]
		public FloatRange valueRange;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // The modifier travels as a uint and is cast back to
                                                // PerkModifierType by plain C# enum conversion.
                                                case 1: perkModifier = (PerkModifierType)_input.ReadUint();
                                                        break;
					case 2: valueRange = (FloatRange)_input.ReadObject(typeof(FloatRange));
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 28)
                                {
                                        _wbase = true;
                                        _input.ReadObject(this);
                                        _wbase = false;
                                }
                                else base.ReadKey(_key, _input);
                        }

                        public override void Write(raksha.ProtoOutput _output)
                        {
                                if (!_wbase)
                                {
                                        base.Write(_output);
                                        _wbase = true;
                                        _output.Write(28, this);
                                        _wbase = false;
                                }
                                else
                                {
						// The enum's zero value is omitted and reads back as zero, since the field
						// starts there.
						if (perkModifier != default(PerkModifierType)) _output.Write(1, (uint)perkModifier);
						// A null range writes no key 2, and a read without key 2 keeps it null.
						if ( valueRange != null) _output.Write(2, valueRange);
                                }
                        }
	}
}
