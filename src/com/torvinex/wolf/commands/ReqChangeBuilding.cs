/*
 * Wraps an array of ChangeBuildingTO entries under key 1. The array is read in one ReadObjects
 * call and written only when it holds at least one entry.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Changes what stands on buildings (statues, titans).</summary>
	public class ReqChangeBuilding : RakshaItem
	{
		/// <summary>
		/// Starts empty rather than null, so Write's length test skips the array until entries are
		/// added.
		/// </summary>
		public ChangeBuildingTO[] buildingsToChange = new ChangeBuildingTO[0];

		public ReqChangeBuilding() {}
		public ReqChangeBuilding(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: buildingsToChange = (ChangeBuildingTO[])_input.ReadObjects(typeof(ChangeBuildingTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (buildingsToChange != null && buildingsToChange.Length > 0) _output.Write(1, buildingsToChange);
		}
	}
}
