/*
 * Sends one building id under key 1, read with ReadIntZ and written with WriteZ. An id of 0 is not
 * written, so the reader keeps buildingId at 0.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Removes the mithril upgrade from a building.</summary>
	public class ReqClearBuildingMithril : RakshaItem
	{
		public int buildingId;

		public ReqClearBuildingMithril() {}
		public ReqClearBuildingMithril(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.WriteZ(1, buildingId);
		}
	}
}
