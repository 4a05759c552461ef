/*
 * Returns the StartStatus of a kingdom league start together with the contest under key 2. Status
 * 0, UnknownStartStatus, is not written, so it reads back as the default.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Outcome of starting a kingdom league.</summary>
	public class RespStartKingdomLeague : RakshaItem
	{
		public StartStatus status;
		public ContestTO contest;

		public RespStartKingdomLeague() {}
		public RespStartKingdomLeague(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: status = (StartStatus)_input.ReadUint(); break;
				case 2: contest = (ContestTO)_input.ReadObject(typeof(ContestTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (status != 0) _output.Write(1, (uint)status);
			_output.Write(2, contest);
		}
	}
}
