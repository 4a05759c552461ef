/*
 * Carries an optional integer level range for a requirement and round-trips it through the raksha
 * proto stream as a block nested after the RequirementTemplate data. Write emits the base fields
 * first, then writes the object itself under key 18 with _wbase set, so that second pass reaches
 * the branch that writes levelRange. ReadKey mirrors this: key 18 sets _wbase while
 * ReadObject(this) runs, so keys arriving in that call go to this class's switch, and any other
 * key goes to the base class.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class AllianceLeagueLevelRequirement : RequirementTemplate
	{
		public AllianceLeagueLevelRequirement()
		{
		}

		public AllianceLeagueLevelRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Null means no range is set; Write then emits no key 1, and a read without key 1 leaves
		/// it null.
		/// </summary>
		[DefaultValue(null)]
		public IntRange levelRange;

		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: levelRange = (IntRange)_input.ReadObject(typeof(IntRange));
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 18)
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
                                        _output.Write(18, this);
                                        _wbase = false;
                                }
                                else
                                {
						if (levelRange != null) _output.Write(1, levelRange);
                                }
                        }
	}
}
