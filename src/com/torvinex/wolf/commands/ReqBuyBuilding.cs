/*
 * Sends a placement request as five keyed fields. The four numbers are read with the Z readers and
 * written with WriteZ, and the template id is a string under key 5.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Places a new building and starts its construction.</summary>
	public class ReqBuyBuilding : RakshaItem
	{
		public int buildingId;
		public int x;
		public int y;
		public long startTime;
		public string targetTemplateId;

		public ReqBuyBuilding() {}
		public ReqBuyBuilding(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: x = _input.ReadIntZ(); break;
				case 3: y = _input.ReadIntZ(); break;
				case 4: startTime = _input.ReadLongZ(); break;
				case 5: targetTemplateId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// A zero is never written, so a building at x 0, y 5 sends only key 3 for its
			// coordinates and the reader leaves x at 0; the same holds for the id and the start
			// time.
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (x != 0) _output.WriteZ(2, x);
			if (y != 0) _output.WriteZ(3, y);
			if (startTime != 0) _output.WriteZ(4, startTime);
			if (!string.IsNullOrEmpty(targetTemplateId)) _output.Write(5, targetTemplateId);
		}
	}
}
