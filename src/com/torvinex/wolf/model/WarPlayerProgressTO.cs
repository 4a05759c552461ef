/*
 * Holds a player's war tally (wins, losses, morale, points) with their clide, name and alliance
 * id, read and written by key.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>A player's progress in a war.</summary>
	public class WarPlayerProgressTO : RakshaItem
	{
		public string clide;
		public string name;
		public int wins;
		public int losses;
		public int morale;
		public int points;
		public string allianceId;

		public WarPlayerProgressTO() {}
		public WarPlayerProgressTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: clide = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: wins = _input.ReadIntZ(); break;
				case 4: losses = _input.ReadIntZ(); break;
				case 5: morale = _input.ReadIntZ(); break;
				case 6: points = _input.ReadIntZ(); break;
				// allianceId sits at key 7, after the counters. It is the key, not the field
				// order, that ties it to Write.
				case 7: allianceId = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(clide)) _output.Write(1, clide);
			if (!string.IsNullOrEmpty(name)) _output.Write(2, name);
			// Counters are left out when 0 and read back as 0 when their key is absent, so a fresh
			// entry writes only its strings.
			if (wins != 0) _output.WriteZ(3, wins);
			if (losses != 0) _output.WriteZ(4, losses);
			if (morale != 0) _output.WriteZ(5, morale);
			if (points != 0) _output.WriteZ(6, points);
			if (!string.IsNullOrEmpty(allianceId)) _output.Write(7, allianceId);
		}
	}
}
