/*
 * Holds one contest's ids, stage end time and four arrays of progress entries. ReadKey replaces a
 * field when its key arrives and skips unknown keys. Arrays start empty, so a contest that lacks a
 * key keeps an empty array rather than null. Write emits each scalar only when non-default and
 * each array only when it has entries.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A contest's state: which contest, from which template, at which stage.</summary>
	public class ContestTO : RakshaItem
	{
		public string id;
		public string contestTemplateId;
		public string stageId;
		public long stageEndTime;
		public WarNodeTO[] nodes = new WarNodeTO[0];
		public WarPlayerProgressTO[] players = new WarPlayerProgressTO[0];
		public WarNodeProgressTO[] nodeProgress = new WarNodeProgressTO[0];
		public PTProgressItemTO[] tournamentProgress = new PTProgressItemTO[0];

		public ContestTO() {}
		public ContestTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadString(); break;
				case 2: contestTemplateId = _input.ReadString(); break;
				case 3: stageId = _input.ReadString(); break;
				case 4: stageEndTime = _input.ReadLongZ(); break;
				// Each array key assigns the whole array returned by ReadObjects, so if the same
				// key is read again, the later array replaces the earlier one.
				case 5: nodes = (WarNodeTO[])_input.ReadObjects(typeof(WarNodeTO)); break;
				case 6: players = (WarPlayerProgressTO[])_input.ReadObjects(typeof(WarPlayerProgressTO)); break;
				case 7: nodeProgress = (WarNodeProgressTO[])_input.ReadObjects(typeof(WarNodeProgressTO)); break;
				case 8: tournamentProgress = (PTProgressItemTO[])_input.ReadObjects(typeof(PTProgressItemTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			if (!string.IsNullOrEmpty(contestTemplateId)) _output.Write(2, contestTemplateId);
			if (!string.IsNullOrEmpty(stageId)) _output.Write(3, stageId);
			if (stageEndTime != 0) _output.WriteZ(4, stageEndTime);
			// A null array and an empty one are both omitted, so either reads back as an empty
			// array.
			if (nodes != null && nodes.Length > 0) _output.Write(5, nodes);
			if (players != null && players.Length > 0) _output.Write(6, players);
			if (nodeProgress != null && nodeProgress.Length > 0) _output.Write(7, nodeProgress);
			if (tournamentProgress != null && tournamentProgress.Length > 0) _output.Write(8, tournamentProgress);
		}
	}
}
