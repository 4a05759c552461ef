/*
 * Pairs a code string with an enabled flag, read from keys 1 and 2 with any other key skipped, and
 * written only when the code is non-empty or the flag is true.
 */
using raksha;
using System.ComponentModel;
using JsonFx.Json;




namespace com.torvinex.wolf.config
{
	public class CountryState : RakshaItem
	{
        [DefaultValue("")]
		public string code = string.Empty;

        [DefaultValue(false)]
		public bool enabled;
		
		public CountryState()
		{
		}
    
        public CountryState(RakshaRoot root) : base(root)
		{
		}
		
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    code = _input.ReadString();
                    break;
                case 2:
                    enabled = _input.ReadBool();
                    break;

                default:
                    _input.Skip();
                    break;
            }
        }
    
		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(code))
				_output.Write(1, code);
			// A false flag is never written, so readers rely on the bool default of false.
			if (enabled != false)
				_output.Write(2, enabled);
		}
	}
}
