/*
 * Wraps the inventory's item list under key 1; an empty or null list is not written and reads back
 * as an empty array.
 */
using raksha;

namespace com.torvinex.wolf.model
{
	/// <summary>The items in the player's inventory.</summary>
	public class InventoryTO : RakshaItem
	{
		public InventoryItemTO[] items = new InventoryItemTO[0];

		public InventoryTO() {}
		public InventoryTO(RakshaRoot root) : base(root) {}

		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch (_key)
			{
				// A later key 1 replaces the whole list.
				case 1: items = (InventoryItemTO[])_input.ReadObjects(typeof(InventoryItemTO)); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output)
		{
			if (items != null && items.Length > 0) _output.Write(1, items);
		}
	}
}
