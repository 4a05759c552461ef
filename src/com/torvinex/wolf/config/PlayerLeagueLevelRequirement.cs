/*
 * Carries an optional integer level range for a requirement and serializes it as a block nested
 * under key 19 after the RequirementTemplate fields. ReadKey turns _wbase on for the
 * ReadObject(this) call made when key 19 arrives, so the inner key 1 reaches this class's switch;
 * Write turns it on around its own write under key 19, so that pass emits only levelRange.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class PlayerLeagueLevelRequirement : RequirementTemplate
	{
		public PlayerLeagueLevelRequirement()
		{
		}

		public PlayerLeagueLevelRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(null)]
		public IntRange levelRange;

		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // Read as a whole IntRange object through ReadObject
                                                // with the expected type.
                                                case 1: levelRange = (IntRange)_input.ReadObject(typeof(IntRange));
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 19)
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
                                        _output.Write(19, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Null writes no key 1, and a read without key 1 leaves levelRange null.
						if (levelRange != null) _output.Write(1, levelRange);
                                }
                        }
	}
}
