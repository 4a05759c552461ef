/*
 * Placeholder inventory entry with a count of zero. It does nothing on use or consume and leaves
 * the portrait untouched.
 */
using UnityEngine;
using com.torvinex.wolf.model;
using com.torvinex.wolf.js;
using com.torvinex.wolf.config;

public class NoInventoryItem : BaseInventoryItem {

	public NoInventoryItem(int sectionIndex, int cellIndex)
		:base(sectionIndex, cellIndex)
	{
		
	}

	public override int Count() { return 0; }

	public override void Consume() {
	}

    public override void Use() {
    }

	public override void Populate(PortraitPanelSymbol portrait) {
	}

	public override void Populate(InventoryCell uiCell) {
		// Clears the cell's item and shows its empty-slot view instead of the item view.
		uiCell.item = null;

		GameObjectUtils.SetActiveIfExists(uiCell.noItemContainer, true);
		GameObjectUtils.SetActiveIfExists(uiCell.itemContainer, false);
	}

}
