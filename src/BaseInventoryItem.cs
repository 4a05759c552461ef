/*
 * Base for one entry in the inventory grid. It remembers its section and cell position, and
 * subclasses fill a portrait or a cell and define use, consume and count.
 */
using System;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;
using com.torvinex.wolf.js;
using UnityEngine;
using com.torvinex.wolf.commands;

public abstract class BaseInventoryItem {

	public BaseInventoryItem(int sectionIndex, int cellIndex) {
		SectionIndex = sectionIndex;
		CellIndex = cellIndex;
	}

	public Action<BaseInventoryItem> SelectionChangeListener { get; set; }
	public int SectionIndex { get; set; }
	public int CellIndex { get; set; }

	public abstract void Populate(PortraitPanelSymbol portrait);
	public abstract void Populate(InventoryCell uiCell);

	/// <summary>
	/// Does nothing when no listener has been set.
	/// </summary>
	public void Select() {
		if ( SelectionChangeListener != null ) {
			SelectionChangeListener(this);
		}
	}

	public abstract void Consume();
	public abstract void Use();
	public abstract int Count();
}
