/*
 * Dialog for editing either the player's personal flag or their alliance flag with three palettes:
 * two colours and an image. Show and ShowAlliance load the same prefab and differ only in which
 * flag seeds Setup. Setup fills the palettes, makes each colour palette prohibit the other's
 * choice, and subscribes FlagUpdated to every change. FlagUpdated rebuilds a preview flag from the
 * current selections and shows it in EmblemSymbol. OnConfirm builds the same data into a flag and
 * enqueues the matching server command before closing.
 */
using UnityEngine;
using com.torvinex.wolf.config;
using System.Linq;

public class FlagCreatorDialog : BaseDialog {

	[SerializeField] private PaletteSelector Colour1Palette;
	[SerializeField] private PaletteSelector Colour2Palette;
	[SerializeField] private PaletteSelector ImagePalette;
	[SerializeField] private EmblemSymbol EmblemSymbol;

	public enum FlagMode {
		AllianceFlag,
		PersonalFlag
	}

	FlagMode Mode;

	public static FlagCreatorDialog Show() {
		var ui = ResourceLoader.Instance.Load(Config.Shared.uiConfig.flagSelectorUI);
		var flagCreatorDialog = RootUI.AddDialogPrefab(ui).GetComponent<FlagCreatorDialog>();

		flagCreatorDialog.Setup(Session.Instance.Profile.Info.Flag);

		return flagCreatorDialog;
	}

	public static FlagCreatorDialog ShowAlliance() {
		var ui = ResourceLoader.Instance.Load(Config.Shared.uiConfig.flagSelectorUI);
		var flagCreatorDialog = RootUI.AddDialogPrefab(ui).GetComponent<FlagCreatorDialog>();

		var alliance = Session.Instance.MyAlliance;

		// With no alliance, Setup gets null and every id starts as null through the
		// null-conditional reads.
		AllianceFlag flag = null;

		if ( alliance != null ) {
			flag = alliance.Info.Flag;

		}

		flagCreatorDialog.Setup(flag);

		return flagCreatorDialog;
	}

	public void Setup(PersonalFlag flag) {
		// A personal flag carries only an image id, so both colour selections start as null.
		Setup(FlagMode.PersonalFlag, null, null, flag?.avatar_id);
	}

	public void Setup(AllianceFlag flag) {
		Setup(FlagMode.AllianceFlag, flag?.background_id, flag?.foreground_id, flag?.emblem_id);
	}

	void Setup(FlagMode mode, string colour1, string colour2, string imageId) {
		var flagColours = Config.Shared.flagColours.ToList();

		Mode = mode;

		if ( Colour1Palette ) {
			Colour1Palette.SetSelectedId(colour1);
			// The selection is set before Setup so that building the grid can highlight the chosen
			// cell. The prohibited id keeps the two colours from matching.
			Colour1Palette.ProhibitedId = colour2;
			Colour1Palette.Setup(flagColours);
			Colour1Palette.Changed += FlagUpdated;
			Colour1Palette.SwapRequest += HandleSwapRequest;
		}

		if ( Colour2Palette ) {
			Colour2Palette.SetSelectedId(colour2);
			Colour2Palette.ProhibitedId = colour1;
			Colour2Palette.Setup(flagColours);
			Colour2Palette.Changed += FlagUpdated;
			Colour2Palette.SwapRequest += HandleSwapRequest;

		}

		if ( ImagePalette ) {
			// Image cells are tinted with the two selected colours, so this runs after both colour
			// palettes have their selection.
			ImagePalette.SetImageColours(Colour1Palette.SelectedColour, Colour2Palette.SelectedColour);
			ImagePalette.SetSelectedId(imageId);

			switch ( mode ) {
			case FlagMode.AllianceFlag:
				ImagePalette.Setup(Config.Shared.emblems.ToList());
				break;

			case FlagMode.PersonalFlag:
				ImagePalette.Setup(Config.Shared.patterns.ToList());
				break;

			}

			ImagePalette.Changed += FlagUpdated;
		}

		FlagUpdated();
	}

	void HandleSwapRequest() {
		// Swaps the two colour selections. Each SetSelectedId also raises Changed, so FlagUpdated
		// runs in between as well as at the end.
		string temp = Colour1Palette.SelectedId;
		Colour1Palette.SetSelectedId(Colour2Palette.SelectedId);
		Colour2Palette.SetSelectedId(temp);

		FlagUpdated();
	}

	public void FlagUpdated() {
		if ( Colour1Palette && Colour2Palette ) {
			Colour1Palette.ProhibitedId = Colour2Palette.SelectedId;
			Colour2Palette.ProhibitedId = Colour1Palette.SelectedId;
		}

		ImagePalette.SetImageColours(Colour1Palette.SelectedColour, Colour2Palette.SelectedColour);

		switch ( Mode ) {
		case FlagMode.AllianceFlag:
			var allianceFlag = new AllianceFlag(Config.GameHandle.Root);
			GetData(allianceFlag);
			EmblemSymbol.Setup(allianceFlag);
			break;

		case FlagMode.PersonalFlag:
			var personalFlag = new PersonalFlag(Config.GameHandle.Root);
			GetData(personalFlag);
			EmblemSymbol.Setup(personalFlag);
			break;
		}
	}

	public void GetData(PersonalFlag flag) {
		flag.avatar_id = ImagePalette.SelectedId;
	}

	public void GetData(AllianceFlag flag) {
		flag.background_id = Colour1Palette.SelectedId;
		flag.foreground_id = Colour2Palette.SelectedId;
		flag.emblem_id = ImagePalette.SelectedId;
	}

	public void OnConfirm() {
		switch ( Mode ) {
		case FlagMode.AllianceFlag:
			// Alliance flag changes are sent only when the profile allows it; the dialog closes
			// either way.
			if ( Session.Instance.Profile.CanChangeAllianceFlag() ) {
				var flag = new AllianceFlag(Config.GameHandle.Root);
				GetData(flag);
				comms.SetAllianceFlagCommand.CreateAndEnqueue(flag);
			}
			break;

		case FlagMode.PersonalFlag:
			var personalFlag = new PersonalFlag(Config.GameHandle.Root);
			GetData(personalFlag);
			comms.SetPersonalFlagCommand.CreateAndEnqueue(personalFlag);
			break;
		}

		Close();
	}

	public override void Close() {
		base.Close();

		// Frees assets that nothing references once the dialog has been removed.
		Resources.UnloadUnusedAssets();
	}
}
