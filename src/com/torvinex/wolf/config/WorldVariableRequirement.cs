/*
 * Pairs a key string with an optional FloatRange for a requirement and serializes both in a block
 * nested under key 13 after the RequirementTemplate fields. The _wbase flag makes ReadKey and
 * Write handle base data and the nesting in the outer pass, and the key and range fields in the
 * inner pass.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class WorldVariableRequirement : RequirementTemplate
	{
		public WorldVariableRequirement()
		{
		}

		public WorldVariableRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue("")]
		public string key = string.Empty;
		
		[DefaultValue(null)]
		public FloatRange range;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // Keys 1 and 2 are read independently; a block with
                                                // only key 2 leaves key as string.Empty.
                                                case 1: key = _input.ReadString();
                                                        break;
					case 2: range = (FloatRange)_input.ReadObject(typeof(FloatRange));
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 13)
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
                                        _output.Write(13, this);
                                        _wbase = false;
                                }
                                else
                                {
						// An empty or null key and a null range are each left out, so either reads
						// back as its initial value.
						if (!string.IsNullOrEmpty (key)) _output.Write(1, key);
						if ( range != null) _output.Write(2, range);
                                }
                        }
	}
}
