using UnityEngine;

/// <summary>
/// The player's name and personal flag as the settings dialog shows them; the flag button opens
/// the flag creator, and the flag shown follows what it sets.
/// </summary>
public class ProfileSettings : MonoBehaviour {

	[SerializeField]
	UILabel nameLabel;
	[SerializeField]
	EmblemSymbol flag;

	void Start(){
		Refresh();
	}

	public void FlagClicked(){
		FlagCreatorDialog dialog = FlagCreatorDialog.Show();
		if(dialog){
			dialog.Closed += closed => Refresh();
		}
	}

	void Refresh(){
		UserProfile profile = Session.Instance.Profile;
		if(profile == null){
			return;
		}
		PopulateUtil.Populate(nameLabel, profile.Name);
		if(flag){
			flag.Setup(profile);
		}
	}
}
