/*
 * Read and written by keys 1 to 6. Every field is optional in the data and takes its default when
 * its key is absent.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>One titan's level, experience, stars, rarity and when it was last used.</summary>
	public class TitanLevelTO : RakshaItem
	{
		public string titanId;
		public int level;
		public int xp;
		public int stars;
		/// <summary>
		/// Rarity is kept as a string, not a number, and is left out when empty.
		/// </summary>
		public string rarity;
		public long lastUsedTime;

		public TitanLevelTO() {}
		public TitanLevelTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: titanId = _input.ReadString(); break;
				case 2: level = _input.ReadIntZ(); break;
				case 3: xp = _input.ReadIntZ(); break;
				case 4: stars = _input.ReadIntZ(); break;
				case 5: rarity = _input.ReadString(); break;
				case 6: lastUsedTime = _input.ReadLongZ(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (!string.IsNullOrEmpty(titanId)) _output.Write(1, titanId);
			// Numeric fields use the Z read and write variants in pairs, so a field written with
			// WriteZ must be read back with ReadIntZ or ReadLongZ under the same key.
			if (level != 0) _output.WriteZ(2, level);
			if (xp != 0) _output.WriteZ(3, xp);
			if (stars != 0) _output.WriteZ(4, stars);
			if (!string.IsNullOrEmpty(rarity)) _output.Write(5, rarity);
			if (lastUsedTime != 0) _output.WriteZ(6, lastUsedTime);
		}
	}
}
