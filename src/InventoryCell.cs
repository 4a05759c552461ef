/*
 * A clickable inventory grid cell whose click selects the item that InventoryItem.Populate stored
 * on it.
 */
using UnityEngine;
using com.torvinex.wolf.js;
using com.torvinex.wolf.config;

public class InventoryCell : MonoBehaviour {

	[SerializeField] public PortraitPanelSymbol portrait;
	public BaseInventoryItem item;
	public GameObject noItemContainer;
	public GameObject itemContainer;
	public void OnClick() {
		item.Select();
	}
}
