/*
 * One swatch in a flag palette. A colour swatch tints its sprite, while an emblem or pattern
 * swatch draws its image through the EmblemSymbol in the two colours last given by
 * SetImageColours. Each Setup stores the id and also uses it as the GameObject name;
 * PaletteSelector compares this id against the selection.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class FlagPaletteItem : MonoBehaviour {

	[SerializeField] UISprite sprite;
	[SerializeField] EmblemSymbol emblem;
	public ButtonSymbol Button;

	EmblemLayer emblemLayer;
	PatternLayer patternLayer;
	FlagColour patternColour1;
	FlagColour patternColour2;

	public string id { get; private set; }

	public void Setup(EmblemLayer emblem) {
		var id = emblem.id;
		name = id;
		this.id = id;

		if ( emblem != null ) {
			emblemLayer = emblem;
			SetupEmblem();
		}
	}

	public void Setup(PatternLayer pattern) {
		var id = pattern.id;
		name = id;
		this.id = id;

		if ( emblem != null ) {
			patternLayer = pattern;
			SetupEmblem();
		}
	}

	public void Setup(FlagColour colour) {
		var id = colour.id;
		name = id;
		this.id = id;

		if ( sprite != null ) {
			sprite.color = CmsConverter.ParseColor(colour.colour);
		}
	}

	public void SetImageColours(FlagColour colour1, FlagColour colour2) {
		patternColour1 = colour1;
		patternColour2 = colour2;
		SetupEmblem();
	}

	void SetupEmblem() {
		if ( emblem != null ) {
			// An emblem image takes precedence over a pattern image when both have been set.
			emblem.Setup(emblemLayer?.image ?? patternLayer?.image, patternColour1, patternColour2);
		}
	}

}
