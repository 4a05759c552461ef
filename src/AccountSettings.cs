using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using com.torvinex.rpc.userservice;

public class AccountSettings : MonoBehaviour {

	[SerializeField]
	AccountSettingsLogin[] LoginRows;

	[SerializeField]
	ButtonSymbol restorePurchasesBtn;

	public void Start(){
		// Setup login rows
		foreach(AccountSettingsLogin row in LoginRows){
			bool enabled = true;
			#if UNITY_IPHONE && !UNITY_EDITOR
			if(row.LoginType == LoginBy.GOOGLE_PLAY){
				enabled = Config.Shared.feature.googlePlayLoginIOS.Resolve(false);
			}else if(row.LoginType == LoginBy.FACEBOOK){
				enabled = Config.Shared.feature.facebookLoginIOS.Resolve(false);
			}else if(row.LoginType == LoginBy.GAME_CENTER){
				enabled = Config.Shared.feature.gameCenterLogin.Resolve(false);
			}
			#elif UNITY_ANDROID
			if(row.LoginType == LoginBy.GOOGLE_PLAY){
				enabled = Config.Shared.feature.googlePlayLoginAndroid.Resolve(false);
			}else if(row.LoginType == LoginBy.FACEBOOK){
				enabled = Config.Shared.feature.facebookLoginAndroid.Resolve(false);
			}else if(row.LoginType == LoginBy.GAME_CENTER){
				enabled = false;
			}
			#endif
			row.gameObject.SetActive(enabled);
			
		}
		if(restorePurchasesBtn){
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor){
				restorePurchasesBtn.OnClick += HandleRestorePurchasesClick;
			}else{
				restorePurchasesBtn.gameObject.SetActive(false);
			}
		}
	}

	void HandleRestorePurchasesClick (ButtonSymbol btn){
		// Disable the button for 3 seconds and then reenable it
		StartCoroutine(DisableRestoreBtnFor(3f));

		if(UnityEngine.Application.isEditor) {
			Debug.Log("Only works in ios device...");
		}else{
			OnePF.OpenIAB.restoreTransactions();
		}
	}

	private IEnumerator DisableRestoreBtnFor(float waitTime){
		if(restorePurchasesBtn){
			restorePurchasesBtn.Disable();
			yield return new WaitForSeconds(waitTime);
			if(restorePurchasesBtn){
				restorePurchasesBtn.Enable();
			}
		}
	}

	public void EnterRecoveryCode(){
		RecoveryCodeDialog.Show();
	}

	public void ShowTermsOfService(){
		string url = Config.Globals.termsOfServiceLink.Resolve(null);
		if (!string.IsNullOrEmpty(url))
		{
			Dictionary<string, string> replacements = ContactUsCommand.GetReplacementsDict();
			if (replacements != null)
			{
				url = url.ReplaceString(replacements);
			}
			Application.OpenURL(url);
		}
	}
}
