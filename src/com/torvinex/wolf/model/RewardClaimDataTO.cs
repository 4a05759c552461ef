/*
 * Records a rewarded building's position, id and start time, read and written by key.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>Where and when a rewarded building was placed.</summary>
	public class RewardClaimDataTO : RakshaItem
	{
		public Position buildingPosition;
		public uint buildingId;
		public long startTime;

		public RewardClaimDataTO() {}
		public RewardClaimDataTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingPosition = (Position)_input.ReadObject(typeof(Position)); break;
				case 2: buildingId = _input.ReadUint(); break;
				case 3: startTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// The position is written with no null check, while the id and start time are left out
			// when zero, and a reader then keeps 0 for them.
			_output.Write(1, buildingPosition);
			if (buildingId != 0) _output.Write(2, buildingId);
			if (startTime != 0) _output.WriteZ(3, startTime);
		}
	}
}
