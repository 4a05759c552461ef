/*
 * Sends changed RoosterDataTO entries as one object array under key 1. It is read back with
 * ReadObjects and cast to the array type.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>Saves changed rooster values.</summary>
	public class ReqUpdateRoosters : RakshaItem
	{
		public RoosterDataTO[] roosters = new RoosterDataTO[0];

		public ReqUpdateRoosters() {}
		public ReqUpdateRoosters(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: roosters = (RoosterDataTO[])_input.ReadObjects(typeof(RoosterDataTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Skipped when null or empty, and a reader then keeps its empty default.
			if (roosters != null && roosters.Length > 0) _output.Write(1, roosters);
		}
	}
}
