/*
 * Lists CountryState entries for a requirement and serializes them as a block nested under key 37
 * after the RequirementTemplate fields. Key 37 on read sets _wbase while ReadObject(this) runs,
 * sending the inner keys to this class's switch; Write sets it around its own nested write so that
 * pass emits only countryStates.
 */
namespace com.torvinex.wolf.config
{
	public class CountryRequirement : RequirementTemplate
	{
		public CountryRequirement()
		{
		}

		public CountryRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		
		/// <summary>
		/// Empty by default; key 1 replaces it as a whole with the array ReadObjects returns.
		/// </summary>
		public CountryState[] countryStates = new CountryState[0];
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1:
						// The cast needs ReadObjects to return an array typed as CountryState[];
						// any other array type throws InvalidCastException.
						countryStates =  (CountryState[])_input.ReadObjects(typeof(CountryState));
						break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 37)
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
                                        _output.Write(37, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Only null skips key 1; an empty array is still passed to Write.
						if (countryStates != null) _output.Write(1,countryStates);
                                }
                        }
	}
}
