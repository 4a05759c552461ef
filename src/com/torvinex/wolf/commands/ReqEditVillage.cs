/*
 * Sends a batch of building moves as one array of MoveBuildingTO entries under key 1, read through
 * ReadObjects. A null or empty array writes nothing, so no key is sent.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Moves buildings in the village editor.</summary>
	public class ReqEditVillage : RakshaItem
	{
		public MoveBuildingTO[] moveBuildings = new MoveBuildingTO[0];

		public ReqEditVillage() {}
		public ReqEditVillage(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: moveBuildings = (MoveBuildingTO[])_input.ReadObjects(typeof(MoveBuildingTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (moveBuildings != null && moveBuildings.Length > 0) _output.Write(1, moveBuildings);
		}
	}
}
