/*
 * Grid of flag swatches for colours, emblems or patterns that tracks one selected id. Each read of
 * the selected colour, emblem or pattern looks it up in the shared config by that id. Clicking a
 * swatch selects it unless its id is the prohibited one, in which case SwapRequest is raised
 * instead. Every SetSelectedId updates the highlighted cells and raises Changed.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.js;
using com.torvinex.wolf.config;
using System;

public class PaletteSelector : MonoBehaviour {

	public event Action Changed;
	public event Action SwapRequest;

	[SerializeField] ButtonSymbol leftButton;
	[SerializeField] ButtonSymbol rightButton;
	[SerializeField] SAPooledUITable grid;
	[SerializeField] FlagPaletteItem prefab;
	public string ProhibitedId;

	public string SelectedId { get; private set; }

	public EmblemLayer SelectedEmblem { get { return Config.Shared.GetEmblemById(SelectedId); } }
	public PatternLayer SelectedPattern { get { return Config.Shared.GetPatternById(SelectedId); } }
	public FlagColour SelectedColour { get { return Config.Shared.GetFlagColourById(SelectedId); } }

	/// <summary>
	/// Last image colours, kept so that swatches built by a later Setup are tinted the same way.
	/// </summary>
	FlagColour colour1, colour2;

	public void Setup(List<EmblemLayer> contents) {
		grid.Populate<FlagPaletteItem, EmblemLayer>(prefab, contents, (ui, content) => {
			ui.Setup(content);
			SetupChild(ui, content.id);
		});
	}

	public void Setup(List<PatternLayer> contents) {
		grid.Populate<FlagPaletteItem, PatternLayer>(prefab, contents, (ui, content) => {
			ui.Setup(content);
			SetupChild(ui, content.id);
		});
	}

	public void Setup(List<FlagColour> contents) {
		grid.Populate<FlagPaletteItem, FlagColour>(prefab, contents, (ui, content) => {
			ui.Setup(content);
			SetupChild(ui, content.id);
		});
	}

	void SetupChild(FlagPaletteItem ui, string content) {
		ui.SetImageColours(colour1, colour2);
		// The highlight reflects SelectedId only when the cell is built; later changes go through
		// SetSelectedId.
		BooleanSwitcher.SetSwitch(ui.gameObject, content == SelectedId);
		ui.Button.ResetOnClick(sym => {
			if ( content != ProhibitedId ) {
				SetSelectedId(content);
			} else if ( SwapRequest != null ) {
				SwapRequest();
			}
		});
	}

	public void SetSelectedId(string selectedId) {
		SelectedId = selectedId;

		// Only the table's visible cells are updated here.
		foreach ( var child in grid.VisibleCells ) {
			var ui = child.GetComponent<FlagPaletteItem>();
			BooleanSwitcher.SetSwitch(child, ui != null && selectedId == ui.id);
		}

		if ( Changed != null ) {
			Changed();
		}
	}

	public void SetImageColours(FlagColour colour1, FlagColour colour2) {
		foreach ( var child in grid.VisibleCells ) {
			var ui = child.GetComponent<FlagPaletteItem>();
			if ( ui != null ) {
				ui.SetImageColours(colour1, colour2);
			}
		}

		this.colour1 = colour1;
		this.colour2 = colour2;
	}

	public void OnLeft() {
	}

	public void OnRight() {
	}


}
