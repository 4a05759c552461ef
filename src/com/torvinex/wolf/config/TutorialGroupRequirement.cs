/*
 * Stores a tutorial group number for a requirement and serializes it in a block nested under key
 * 24 after the RequirementTemplate fields. When key 24 is read, _wbase stays true for the nested
 * ReadObject(this) call so inner key 1 lands in this class's switch; Write sets it around its own
 * write under key 24 so that pass emits only tutorialGroup.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class TutorialGroupRequirement : RequirementTemplate
	{
		public TutorialGroupRequirement()
		{
		}

		public TutorialGroupRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(0)]
		public int tutorialGroup;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // ReadIntZ here pairs with WriteZ below; the two
                                                // must use the same encoding.
                                                case 1: tutorialGroup = _input.ReadIntZ();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 24)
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
                                        _output.Write(24, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Group 0 is skipped and reads back as 0 from the field's default.
						if (tutorialGroup != default(int)) _output.WriteZ(1, tutorialGroup);
                                }
                        }
	}
}
