/*
 * Lists TimedThemeType values for a requirement and serializes them in a block nested under key 38
 * after the RequirementTemplate fields. Key 38 on read sets _wbase while ReadObject(this) runs so
 * inner key 1 reaches this class's switch, and Write sets it around its nested write so that pass
 * emits only themeTypes.
 */
namespace com.torvinex.wolf.config
{
	public class TimedThemeRunningRequirement : RequirementTemplate
	{
		public TimedThemeRunningRequirement()
		{
		}

		public TimedThemeRunningRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		
		/// <summary>
		/// Empty rather than null by default, so Length is usable even when key 1 never arrives.
		/// </summary>
		public TimedThemeType[] themeTypes = new TimedThemeType[0];

		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1:
					{
						// All values come from one ReadUints call and are cast by index; vals {2,
						// 5} gives themeTypes [2, 5] as TimedThemeType. The braces scope vals to
						// this case.
						uint[] vals = _input.ReadUints();
						themeTypes = new TimedThemeType[vals.Length];
						for (int vi = themeTypes.Length - 1; vi >= 0; vi--)
							themeTypes[vi] = (TimedThemeType)vals[vi];
						break;
					}
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 38)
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
                                        _output.Write(38, this);
                                        _wbase = false;
                                }
                                else
                                {
						if ( themeTypes != null && themeTypes.Length > 0 ) 
						{
							// Each theme goes out as its own key-1 entry; a null or empty array
							// writes none.
							for (int _i = 0, _l = themeTypes.Length; _i < _l; _i++)
								_output.Write( 1, (uint)themeTypes[_i] );
						}
                                }
                        }
	}
}
