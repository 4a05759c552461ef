/*
 * Holds one TitanElementType for a requirement and serializes it as a uint in a block nested under
 * key 33 after the RequirementTemplate fields. The _wbase flag routes ReadKey and Write to the
 * outer pass for the base data and nesting, or to the inner pass for elementType as key 1.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class TitanElementRequirement : RequirementTemplate
	{
		public TitanElementRequirement()
		{
		}

		public TitanElementRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(TitanElementType.TitanElementFire)]
		public TitanElementType elementType;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // The uint is cast to TitanElementType by plain C#
                                                // enum conversion, which also keeps numbers outside
                                                // the declared members.
                                                case 1: elementType = (TitanElementType)_input.ReadUint();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 33)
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
                                        _output.Write(33, this);
                                        _wbase = false;
                                }
                                else
                                {
						// The zero value of TitanElementType is omitted, and a read without key 1
						// leaves elementType at zero because the field starts there.
						if (elementType != default(TitanElementType)) _output.Write(1, (uint)elementType);
                                }
                        }
	}
}
