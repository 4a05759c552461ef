/*
 * Wraps a single RelicWarStateTO as a nested object under key 1, with other keys skipped.
 */
using raksha;
using com.torvinex.wolf.model;

namespace com.torvinex.wolf.commands
{
	/// <summary>The state of one relic war.</summary>
	public class RespGetRelicWarState : RakshaItem
	{
		public RelicWarStateTO relic;

		public RespGetRelicWarState() {}
		public RespGetRelicWarState(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: relic = (RelicWarStateTO)_input.ReadObject(typeof(RelicWarStateTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			// Written on every call, without a null check.
			_output.Write(1, relic);
		}
	}
}
