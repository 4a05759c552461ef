/*
 * Dialog listing the player's inventory in up to four sections: currency, chests, evolution
 * materials and materials, each kept only if it has items. Populate rebuilds the section lists and
 * header keys in step, hands them to the pooled table, and switches between the empty panel and
 * the inventory panel. The table calls back once for each header and each row. Start subscribes to
 * inventory changes so the list rebuilds itself, and OnDestroy unsubscribes. Selecting an item
 * shows it in the portrait, and UseItem acts on the selection and then repopulates.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.js;
using com.torvinex.wolf.model;
using UnityEngine;

public class InventoryDialog : BaseDialog {
	[SerializeField] SAPooledUITable table;
	[SerializeField] InventoryHeader header;
	[SerializeField] InventoryCell cell;
	[SerializeField] ButtonSymbol Button;
	[SerializeField] UILabel countLbl;
	[SerializeField] PortraitPanelSymbol Portrait;
	[SerializeField] UISprite Background;
	[SerializeField] GameObject emptyPanel;
	[SerializeField] GameObject inventoryPanel;

	BaseInventoryItem selectedItem;
	UserProfile profile;

	List<string> headers = new List<string>();
	List<List<BaseInventoryItem>> sections = new List<List<BaseInventoryItem>>();

	protected override void Start() {
		base.Start();
		profile = Session.Instance.InitUserProfile();
		Populate();
		Dialog.CloseClicked += this.Close;

		profile.Inventory.InventoryChanged += OnInventoryChange;
		// Records the current time as the last time the inventory was viewed.
		profile.RoosterData.SetRoosterToCurrentTime(RoosterType.InventoryViewTime);
	}

	public void OnDestroy() {
		if (profile != null) {
			profile.Inventory.InventoryChanged -= OnInventoryChange;
		}
	}

	public void OnInventoryChange() {
		Populate();
	}

	protected void Populate() {
		sections.Clear();

		int itemCount = 0;

		this.headers.Clear();
		int iX = 0;
		int iY = 0;

		var currencyItems = new List<BaseInventoryItem>();
		foreach ( var item in profile.Inventory.Items ) {
			if ( item.reward is CurrencyReward ) {
				var inventoryItem = new InventoryItem(profile, item, iY, iX);
				inventoryItem.SelectionChangeListener = this.SelectItem;
				currencyItems.Add(inventoryItem);
				iX++;
				itemCount++;
			}
		}
		// Headers and sections are added together, so header index i always names section i even
		// when earlier sections are skipped.
		if ( currencyItems.Count > 0 ) {
			this.headers.Add("currency");
			sections.Add(currencyItems);
		}

		iX = 0;
		// iY counts section slots whether or not the previous section was added, so chests get
		// section index 1 even with no currency. PopulateSectionRowHandle later overwrites both
		// indexes with the table's own.
		iY++;

		var chestItems = new List<BaseInventoryItem>();
		foreach ( var item in profile.Inventory.Items ) {
			if ( item.reward is ChestReward ) {
				var inventoryItem = new InventoryItem(profile, item, iY, iX);
				inventoryItem.SelectionChangeListener = this.SelectItem;
				chestItems.Add(inventoryItem);
				itemCount++;
			}
		}
		if ( chestItems.Count > 0 ) {
			this.headers.Add("chests");
			sections.Add( chestItems );
		}

		iX = 0;
		iY++;

		var evolutionMaterials = new List<BaseInventoryItem>();
		foreach ( var item in profile.Inventory.Items ) {
			if ( item.reward is EvolutionMaterialReward ) {
				var inventoryItem = new InventoryItem(profile, item, iY, iX);
				inventoryItem.SelectionChangeListener = this.SelectItem;
				evolutionMaterials.Add(inventoryItem);
				itemCount++;
			}
		}
		if ( evolutionMaterials.Count > 0 ) {
			this.headers.Add("evolutionmaterials");
			sections.Add( evolutionMaterials );
		}

		iX = 0;
		iY++;

		var materialItems = new List<BaseInventoryItem>();
		foreach ( var item in profile.Inventory.Items ) {
			if ( item.reward is MaterialReward ) {
				var inventoryItem = new InventoryItem(profile, item, iY, iX);
				inventoryItem.SelectionChangeListener = this.SelectItem;
				materialItems.Add(inventoryItem);
				itemCount++;
			}
		}
		if ( materialItems.Count > 0 ) {
			this.headers.Add("materials");
			sections.Add( materialItems );
		}

		table.PopulateSections(sections, this.PopulateSectionHandle, this.PopulateSectionRowHandle);

		if ( itemCount == 0 ) {
			GameObjectUtils.SetActiveIfExists(emptyPanel, true);
			GameObjectUtils.SetActiveIfExists(inventoryPanel, false);
		}
		else {
			GameObjectUtils.SetActiveIfExists(emptyPanel, false);
			GameObjectUtils.SetActiveIfExists(inventoryPanel, true);
			// Selects the first item again after every rebuild, because the previous selection
			// still points at an item from the discarded lists.
			UpdateSelected();
		}
        
	}

	public static InventoryDialog Show() {
		var prefab = Config.Shared.uiConfig.inventoryDialog;
		var ui = ResourceLoader.Instance.Load(prefab);

		var inventoryDialog = RootUI.AddDialogPrefab<InventoryDialog>(ui);

		return inventoryDialog;
	}

	public override bool IsBlocking { get { return false; } }

	public void Battle() {
		Close();
		Session.Instance.Scenes.GoToWorldMap( BattleType.BTUnknown );
	}

	protected void UpdateSelected() {
		// Select the first real item
		foreach ( var section in sections ) {
			foreach ( var item in section ) {
				if ( !(item is NoInventoryItem) ) {
					SelectItem( item );
					return;
				}
			}
		}
	}

	private GameObject PopulateSectionHandle(SAPooledUITable table, int sectionIndex) {
		var inst = table.GetPooledInstance<InventoryHeader>(this.header);
		// Falls back to a question mark for a section index that has no header.
		if ( sectionIndex < headers.Count ) {
			// For the chests section, the translation key is Inventory-heading-chests.
			var key = "Inventory-heading-" + this.headers[sectionIndex];
			inst.Populate( Lang.Tran( key ) );
		} else {
			inst.Populate( "?" );
		}
		return inst.gameObject;
	}

	private GameObject PopulateSectionRowHandle(SAPooledUITable table, BaseInventoryItem item, int sectionIndex, int cellIndex) {
		var inst = table.GetPooledInstance<InventoryCell>(this.cell);
		item.CellIndex = cellIndex;
		item.SectionIndex = sectionIndex;
		item.Populate(inst);
		return inst.gameObject;
	}


	public void SelectItem(BaseInventoryItem baseInventoryItem) {
		selectedItem = baseInventoryItem;
		// The portrait is filled only when the dialog has one wired.
		if ( Portrait ) {
			selectedItem.Populate(Portrait);
		}
	}

	public void UseItem() {
		if ( selectedItem != null ) {
			selectedItem.Use();

			// Rebuilds right after use, which also resets the selection to the first item when any
			// items remain.
			Populate();
		}
	}
}
