/*
 * Carries an alliance's public record through the proto stream, with sixteen keys read in ReadKey
 * and written back in the same order by Write. Strings, numbers and the perk list are left out
 * when empty or zero, while the flag object is always passed on. Fields read with a Z method are
 * written with WriteZ, whereas type and modifyTime use the plain unsigned forms.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.model
{
	/// <summary>An alliance's public details.</summary>
	public class AllianceTO : RakshaItem
	{
		public string id;
		public string name;
		public string nameId;
		public AllianceFlag flag;
		public AllianceMembershipType type;
		public string motto;
		public string motd;
		public long motdDate;
		public int honor;
		public int level;
		public int totalLevel;
		public int warsWon;
		public string ownedRelicId;
		public string biddingRelicId;
		/// <summary>
		/// Starts as an empty array, which Write treats like null: nothing is sent.
		/// </summary>
		public string[] perkIds = new string[0];
		public ulong modifyTime;

		public AllianceTO() {}
		public AllianceTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: id = _input.ReadString(); break;
				case 2: name = _input.ReadString(); break;
				case 3: nameId = _input.ReadString(); break;
				case 4: flag = (AllianceFlag)_input.ReadObject(typeof(AllianceFlag)); break;
				// Read as an unsigned int and cast, matching the uint cast in Write. Open is 0 and
				// so is never written.
				case 5: type = (AllianceMembershipType)_input.ReadUint(); break;
				case 6: motto = _input.ReadString(); break;
				case 7: motd = _input.ReadString(); break;
				case 8: motdDate = _input.ReadLongZ(); break;
				case 9: honor = _input.ReadIntZ(); break;
				case 10: level = _input.ReadIntZ(); break;
				case 11: totalLevel = _input.ReadIntZ(); break;
				case 12: warsWon = _input.ReadIntZ(); break;
				case 13: ownedRelicId = _input.ReadString(); break;
				case 14: biddingRelicId = _input.ReadString(); break;
				case 15: perkIds = _input.ReadStrings(); break;
				case 16: modifyTime = _input.ReadUlong(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(id)) _output.Write(1, id);
			if (!string.IsNullOrEmpty(name)) _output.Write(2, name);
			if (!string.IsNullOrEmpty(nameId)) _output.Write(3, nameId);
			_output.Write(4, flag);
			if (type != 0) _output.Write(5, (uint)type);
			if (!string.IsNullOrEmpty(motto)) _output.Write(6, motto);
			if (!string.IsNullOrEmpty(motd)) _output.Write(7, motd);
			if (motdDate != 0) _output.WriteZ(8, motdDate);
			if (honor != 0) _output.WriteZ(9, honor);
			if (level != 0) _output.WriteZ(10, level);
			if (totalLevel != 0) _output.WriteZ(11, totalLevel);
			if (warsWon != 0) _output.WriteZ(12, warsWon);
			if (!string.IsNullOrEmpty(ownedRelicId)) _output.Write(13, ownedRelicId);
			if (!string.IsNullOrEmpty(biddingRelicId)) _output.Write(14, biddingRelicId);
			if (perkIds != null && perkIds.Length > 0) _output.Write(15, perkIds);
			// modifyTime is unsigned and uses the plain Write, unlike motdDate, which is signed
			// and goes through WriteZ.
			if (modifyTime != 0) _output.Write(16, modifyTime);
		}
	}
}
