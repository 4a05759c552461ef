/*
 * Holds a builder count for a requirement and serializes it in a block nested under key 22 after
 * the RequirementTemplate fields. Reading key 22 turns _wbase on for the nested ReadObject(this)
 * call so the inner key 1 reaches this class, and Write turns it on around its nested write so the
 * second pass emits only numberOfBuilders.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class FreeBuilderRequirement : RequirementTemplate
	{
		public FreeBuilderRequirement()
		{
		}

		public FreeBuilderRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		/// <summary>
		/// Starts at 1, the one value Write leaves out, so a read without key 1 still yields 1.
		/// </summary>
		[DefaultValue(1)]
		public uint numberOfBuilders = 1;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: numberOfBuilders = _input.ReadUint();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 22)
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
                                        _output.Write(22, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Compares with 1, not 0: a count of 0 is written explicitly, while 1 is
						// left to the initializer.
						if (numberOfBuilders != 1) _output.Write(1, numberOfBuilders);
                                }
                        }
	}
}
