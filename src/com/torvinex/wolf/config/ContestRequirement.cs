/*
 * Describes a contest requirement through a play-count limit, a contest type and a list of stages,
 * serialized in a block nested under key 16 after the RequirementTemplate fields. The _wbase flag
 * steers ReadKey and Write between the outer pass and the nested pass that handles keys 1 to 3.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class ContestRequirement : RequirementTemplate
	{
		public ContestRequirement()
		{
		}

		public ContestRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(0L)]
		public uint maxTimesPlayed;
		
		[DefaultValue(ContestType.ContestTypeUnknown)]
		public ContestType contestType;
		
		/// <summary>
		/// Starts as an empty array, not null, so it has a usable Length when key 3 never arrives.
		/// </summary>
		public ContestStageType[] requiredStages = new ContestStageType[0];
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                case 1: maxTimesPlayed = _input.ReadUint();
                                                        break;
					case 2: contestType = (ContestType)_input.ReadUint();
                                                        break;
					case 3:
						// Stages come back from one ReadUints call and are cast by index; the loop
						// runs backward but keeps each position, so vals {4, 2} gives
						// requiredStages [4, 2] as ContestStageType.
						uint[] vals = _input.ReadUints();
						requiredStages = new ContestStageType[vals.Length];
						for (int vi = requiredStages.Length - 1; vi >= 0; vi--)
							requiredStages[vi] = (ContestStageType)vals[vi];
						break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 16)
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
                                        _output.Write(16, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Zero values of the count and the type are left out and read back as
						// zero.
						if (maxTimesPlayed != default(uint)) _output.Write(1, maxTimesPlayed);
						if (contestType != default(ContestType)) _output.Write(2, (uint)contestType);
						if ( requiredStages != null && requiredStages.Length > 0 ) 
						{
							// Each stage is written as its own key-3 entry; a null or empty array
							// writes no key 3, leaving the empty default on read.
							for (int _i = 0, _l = requiredStages.Length; _i < _l; _i++)
								_output.Write( 3, (uint)requiredStages[_i] );
						}
                                }
                        }
	}
}
