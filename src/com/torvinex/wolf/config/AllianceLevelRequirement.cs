/*
 * Stores a minimum alliance level for a requirement and serializes it through the raksha proto
 * stream inside a block nested under key 9, behind the RequirementTemplate fields. The instance
 * flag _wbase decides which pass ReadKey and Write are in: false for the outer pass that handles
 * base data and opens the nested block, true for the inner pass that handles minAllianceLevel as
 * key 1.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class AllianceLevelRequirement : RequirementTemplate
	{
		public AllianceLevelRequirement()
		{
		}

		public AllianceLevelRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(0)]
		public int minAllianceLevel;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // ReadIntZ pairs with WriteZ in Write; changing one
                                                // encoding without the other would misread the
                                                // level.
                                                case 1: minAllianceLevel = _input.ReadIntZ();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 9)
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
                                        _output.Write(9, this);
                                        _wbase = false;
                                }
                                else
                                {
						// A level of 0 is skipped, so it and an absent key both read back as 0.
						if (minAllianceLevel != default(int)) _output.WriteZ(1, minAllianceLevel);
                                }
                        }
	}
}
