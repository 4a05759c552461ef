/*
 * Holds a list of battle ids under key 1, read whole by ReadStrings and written whole only when it
 * has entries.
 */
using raksha;

namespace com.torvinex.wolf.commands
{
	/// <summary>Marks defences as applied to the local resources.</summary>
	public class ReqReconcileAttacks : RakshaItem
	{
		/// <summary>
		/// Starts empty, so a message without key 1 yields no ids rather than null.
		/// </summary>
		public string[] battleIds = new string[0];

		public ReqReconcileAttacks() {}
		public ReqReconcileAttacks(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				case 1: battleIds = _input.ReadStrings(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (battleIds != null && battleIds.Length > 0) _output.Write(1, battleIds);
		}
	}
}
