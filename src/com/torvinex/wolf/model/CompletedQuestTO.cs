/*
 * Stores a quest id and its completion time; ReadKey fills them by key and Write skips an empty id
 * or a zero time.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A completed quest and when it was completed.</summary>
	public class CompletedQuestTO : RakshaItem
	{
		public string id;
		public long completedTime;

		public CompletedQuestTO() {}
		public CompletedQuestTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadString(); break;
				// ReadLongZ here pairs with WriteZ in Write; a time of 0 is never sent and reads
				// back as 0.
				case 2: completedTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			if (completedTime != 0) _output.WriteZ(2, completedTime);
		}
	}
}
