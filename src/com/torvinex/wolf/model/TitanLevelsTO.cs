using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>Titan levels, one entry per titan (WorldSetup finds a titan's entry by titanId).</summary>
	public class TitanLevelsTO : RakshaItem
	{
		public TitanLevelTO[] levels = new TitanLevelTO[0];

		public TitanLevelsTO() {}
		public TitanLevelsTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: levels = (TitanLevelTO[])_input.ReadObjects(typeof(TitanLevelTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (levels != null && levels.Length > 0) _output.Write(1, levels);
		}
	}
}
