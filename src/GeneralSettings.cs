using UnityEngine;

using com.torvinex.wolf.langconfig;

/// <summary>
/// The device options of the settings dialog: music and sound switches and volumes, the language,
/// offline play and the way to support. Each is kept in DeviceSettings and shown from there.
/// </summary>
public class GeneralSettings : MonoBehaviour {

	[SerializeField]
	UIToggle musicToggle;
	[SerializeField]
	UIToggle sfxToggle;
	[SerializeField]
	UISlider musicVolume;
	[SerializeField]
	UISlider sfxVolume;
	[SerializeField]
	UILabel languageLabel;
	[SerializeField]
	UIToggle offlineToggle;

	void Awake(){
		// The controls show the stored values before they start, so the change each reports on
		// starting stores the same value again.
		if(musicToggle){
			musicToggle.value = Sound.MusicEnabled;
		}
		if(sfxToggle){
			sfxToggle.value = Sound.SfxEnabled;
		}
		if(musicVolume){
			musicVolume.value = DeviceSettings.MusicVolume;
		}
		if(sfxVolume){
			sfxVolume.value = DeviceSettings.SfxVolume;
		}
		if(offlineToggle){
			offlineToggle.value = DeviceSettings.MockedComms;
		}
		ShowLanguage();
	}

	public void MusicChanged(){
		if(musicToggle){
			Sound.MusicEnabled = musicToggle.value;
		}
	}

	public void SfxChanged(){
		if(sfxToggle){
			Sound.SfxEnabled = sfxToggle.value;
		}
	}

	public void MusicVolumeChanged(){
		if(musicVolume){
			DeviceSettings.MusicVolume = musicVolume.value;
		}
	}

	public void SfxVolumeChanged(){
		if(sfxVolume){
			DeviceSettings.SfxVolume = sfxVolume.value;
		}
	}

	/// <summary>
	/// Steps to the next language of the language config, back to the first after the last.
	/// </summary>
	public void LanguageClicked(){
		Language[] languages = Config.LangConfig.languages;
		if(languages.Length == 0){
			return;
		}
		string current = DeviceSettings.Language;
		int index = System.Array.FindIndex(languages, language => language.id == current);
		DeviceSettings.Language = languages[(index + 1) % languages.Length].id;
		ShowLanguage();
	}

	/// <summary>
	/// Offline play is chosen as the game starts, so a change restarts the game in the new mode.
	/// </summary>
	public void OfflineChanged(){
		if(offlineToggle && offlineToggle.value != DeviceSettings.MockedComms){
			DeviceSettings.MockedComms = offlineToggle.value;
			App.Instance.Restart();
		}
	}

	public void ContactUsClicked(){
		ContactUsDialog.Show();
	}

	void ShowLanguage(){
		if(languageLabel){
			Language language = Config.LangConfig.GetLanguageById(DeviceSettings.Language);
			languageLabel.text = language != null ? language.name : DeviceSettings.Language;
		}
	}
}
