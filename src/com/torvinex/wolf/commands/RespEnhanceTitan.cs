/*
 * Wraps one TitanLevelTO, read as a nested object under key 1 and written back under the same key.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The enhanced titan's new level and experience.</summary>
	public class RespEnhanceTitan : RakshaItem
	{
		public TitanLevelTO titan;

		public RespEnhanceTitan() {}
		public RespEnhanceTitan(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titan = (TitanLevelTO)_input.ReadObject(typeof(TitanLevelTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Written on every call with no null check.
			_output.Write(1, titan);
		}
	}
}
