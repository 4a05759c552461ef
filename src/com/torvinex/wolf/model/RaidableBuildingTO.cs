/*
 * Maps a building id to the resources that can be raided from it, read and written by key like the
 * other model items.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>What can be raided from one building.</summary>
	public class RaidableBuildingTO : RakshaItem
	{
		public uint buildingId;
		/// <summary>
		/// Starts empty rather than null, and Write skips an empty array, so a building with
		/// nothing to raid reads back as an empty array.
		/// </summary>
		public Resource[] resource = new Resource[0];

		public RaidableBuildingTO() {}
		public RaidableBuildingTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingId = _input.ReadUint(); break;
				case 2: resource = (Resource[])_input.ReadObjects(typeof(Resource)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingId != 0) _output.Write(1, buildingId);
			if (resource != null && resource.Length > 0) _output.Write(2, resource);
		}
	}
}
