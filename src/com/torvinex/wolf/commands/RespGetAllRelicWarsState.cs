/*
 * Returns relic war states as a RelicWarStateTO array under key 1, read through ReadObjects.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The state of every relic war.</summary>
	public class RespGetAllRelicWarsState : RakshaItem
	{
		/// <summary>
		/// Empty by default. Write skips a null or empty array, so the reader keeps an empty array.
		/// </summary>
		public RelicWarStateTO[] relics = new RelicWarStateTO[0];

		public RespGetAllRelicWarsState() {}
		public RespGetAllRelicWarsState(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: relics = (RelicWarStateTO[])_input.ReadObjects(typeof(RelicWarStateTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (relics != null && relics.Length > 0) _output.Write(1, relics);
		}
	}
}
