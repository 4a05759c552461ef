/*
 * Holds a global name, a required value string and a containsAsTag flag for a requirement,
 * serialized in a block nested under key 25 after the RequirementTemplate fields. The _wbase flag
 * lets ReadKey and Write tell the outer pass, which handles base data and the nesting, from the
 * inner pass, which handles keys 1 to 3.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class GlobalRequirement : RequirementTemplate
	{
		public GlobalRequirement()
		{
		}

		public GlobalRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue("")]
		public string globalName = string.Empty;
		
		[DefaultValue("")]
		public string requiredValue = string.Empty;
		
		[DefaultValue(false)]
		public bool containsAsTag;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // Keys 1 to 3 may arrive in any mix; each absent key
                                                // leaves its field at the initializer.
                                                case 1: globalName = _input.ReadString();
                                                        break;
                                                case 2: requiredValue = _input.ReadString();
                                                        break;
					case 3: containsAsTag = _input.ReadBool();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 25)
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
                                        _output.Write(25, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Null and empty strings are both skipped, so either reads back as
						// string.Empty.
						if (!string.IsNullOrEmpty (globalName)) _output.Write(1, globalName);
						if (!string.IsNullOrEmpty (requiredValue)) _output.Write(2, requiredValue);
						// Only true is written, so a block without key 3 reads as false.
						if (containsAsTag != default(bool)) _output.Write(3, containsAsTag);
                                }
                        }
	}
}
