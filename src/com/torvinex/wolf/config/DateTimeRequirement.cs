/*
 * Stores a start and an end time as ulong values for a requirement and serializes them in a block
 * nested under key 32 behind the RequirementTemplate fields. The _wbase flag separates the outer
 * pass, which handles base data and opens the nested block, from the inner pass, which handles the
 * two times as keys 1 and 2.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class DateTimeRequirement : RequirementTemplate
	{
		public DateTimeRequirement()
		{
		}

		public DateTimeRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(0f)]
		public ulong startTime;
		[DefaultValue(0f)]
		public ulong endTime;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // Each key is read on its own, so a block with only
                                                // key 2 leaves startTime at 0.
                                                case 1: startTime = _input.ReadUlong();
                                                        break;
                                                case 2: endTime = _input.ReadUlong();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 32)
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
                                        _output.Write(32, this);
                                        _wbase = false;
                                }
                                else
                                {
						// Zero times are skipped; for example startTime 0 and endTime 500 writes
						// key 2 only, and reading gives startTime 0 again.
						if (startTime != default(ulong)) _output.Write(1, startTime);
						if (endTime != default(ulong)) _output.Write(2, endTime);
                                }
                        }
	}
}
