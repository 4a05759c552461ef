/*
 * Sends a building id and a harvest time under keys 1 and 2, both read with the Z readers and
 * written with WriteZ, plus the harvested amount as a Resource object under key 3.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.commands
{
	/// <summary>Collects a resource building's production.</summary>
	public class ReqHarvestResource : RakshaItem
	{
		public int buildingId;
		public long harvestTime;
		public Resource harvested;

		public ReqHarvestResource() {}
		public ReqHarvestResource(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadIntZ(); break;
				case 2: harvestTime = _input.ReadLongZ(); break;
				case 3: harvested = (Resource)_input.ReadObject(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.WriteZ(1, buildingId);
			if (harvestTime != 0) _output.WriteZ(2, harvestTime);
			// The Resource goes to Write on every call with no test here, while the two numbers
			// are skipped when they are 0.
			_output.Write(3, harvested);
		}
	}
}
