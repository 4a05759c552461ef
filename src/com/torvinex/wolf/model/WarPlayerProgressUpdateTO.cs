/*
 * Wraps one WarPlayerProgressTO with the contest it belongs to, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>An update to a player's war progress.</summary>
	public class WarPlayerProgressUpdateTO : RakshaItem
	{
		public string contestId;
		public WarPlayerProgressTO progress;

		public WarPlayerProgressUpdateTO() {}
		public WarPlayerProgressUpdateTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: contestId = _input.ReadString(); break;
				case 2: progress = (WarPlayerProgressTO)_input.ReadObject(typeof(WarPlayerProgressTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(contestId)) _output.Write(1, contestId);
			// The progress object is written without a presence check, unlike the contest id,
			// which is left out when empty.
			_output.Write(2, progress);
		}
	}
}
