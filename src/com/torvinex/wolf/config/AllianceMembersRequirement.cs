/*
 * Holds an optional member-count range for a requirement and writes it as a block nested under key
 * 15 that follows the RequirementTemplate fields. While ReadObject(this) runs for key 15, _wbase
 * is true so the inner keys reach this class's switch; Write sets the same flag around its nested
 * write so the second pass writes only membersRange.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class AllianceMembersRequirement : RequirementTemplate
	{
		public AllianceMembersRequirement()
		{
		}

		public AllianceMembersRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(null)]
		public IntRange membersRange;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // The range sits at inner key 2, not 1; this case
                                                // and the write below must keep the same number.
                                                case 2: membersRange = (IntRange)_input.ReadObject(typeof(IntRange));
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 15)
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
                                        _output.Write(15, this);
                                        _wbase = false;
                                }
                                else
                                {
						// A null range writes nothing, and without key 2 a read leaves
						// membersRange null.
						if (membersRange != null) _output.Write(2, membersRange);
                                }
                        }
	}
}
