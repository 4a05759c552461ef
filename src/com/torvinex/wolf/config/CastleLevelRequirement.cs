/*
 * Keeps a minimum castle level for a requirement and moves it through the raksha proto stream as a
 * block nested under key 4, written after the RequirementTemplate fields. Both ReadKey and Write
 * test _wbase first: in the outer pass they deal with base data and the nesting, and in the inner
 * pass, entered by reading or writing this object under key 4, they deal only with minCastleLevel
 * as key 1.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class CastleLevelRequirement : RequirementTemplate
	{
		public CastleLevelRequirement()
		{
		}

		public CastleLevelRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(0)]
		public int minCastleLevel;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // Uses the Z int reader to match WriteZ below; both
                                                // must change together.
                                                case 1: minCastleLevel = _input.ReadIntZ();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 4)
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
                                        _output.Write(4, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Zero is skipped, which a read without key 1 turns back into 0.
						if (minCastleLevel != default(int)) _output.WriteZ(1, minCastleLevel);
                                }
                        }
	}
}
