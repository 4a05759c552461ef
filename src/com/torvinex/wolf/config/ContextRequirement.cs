/*
 * Holds an optional ClientContext as the data of a requirement and serializes it inside a block
 * nested under key 11, written after the RequirementTemplate fields. ReadKey and Write each run
 * twice per object, with _wbase false for the outer pass that covers the base data and true for
 * the nested pass that covers context.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class ContextRequirement : RequirementTemplate
	{
		public ContextRequirement()
		{
		}

		public ContextRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		
		[DefaultValue(null)]
		public ClientContext context;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1:
						// Built by ClientContext.ReadAndCreate from the stream rather than by the
						// generic ReadObject(typeof(...)) used for other object fields.
						context =  ClientContext.ReadAndCreate( _input);
						break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 11)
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
                                        _output.Write(11, this);
                                        _wbase = false;
                                }
                                else
                                {
						// A null context writes nothing and, without key 1, reads back as null.
						if (context != null) _output.Write(1, context);
                                }
                        }
	}
}
