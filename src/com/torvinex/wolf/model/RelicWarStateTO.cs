/*
 * Pairs a relic id with the alliance holding it, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The state of a relic war: the relic and the alliance holding it.</summary>
	public class RelicWarStateTO : RakshaItem
	{
		public string relicId;
		public AllianceTO currentHolder;

		public RelicWarStateTO() {}
		public RelicWarStateTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: relicId = _input.ReadString(); break;
				case 2: currentHolder = (AllianceTO)_input.ReadObject(typeof(AllianceTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(relicId)) _output.Write(1, relicId);
			// Unlike relicId, the holder is passed on with no presence check, so ProtoOutput
			// decides how an absent holder is written.
			_output.Write(2, currentHolder);
		}
	}
}
