/*
 * Shows either a login or a logout button for one social login provider, depending on whether the
 * social layer reports an id for it. The choice is refreshed on Start and after every login or
 * logout.
 */
using UnityEngine;

using com.torvinex.rpc.userservice;

public class AccountSettingsLogin : MonoBehaviour {

	[SerializeField]
	public LoginBy LoginType;

	[SerializeField]
	ButtonSymbol LoginButton;
	[SerializeField]
	ButtonSymbol LogoutButton;

	/// <summary>
	/// A provider counts as logged in when its id is non-empty. Any LoginType other than the three
	/// handled ones stays logged out, so only the login button shows.
	/// </summary>
	public void SetupLogin(){
		bool isLoggedIn = false;
		if(LoginType == LoginBy.GAME_CENTER){
			isLoggedIn = !string.IsNullOrEmpty(WolfSocial.GetGameCenterId());
		}else if (LoginType == LoginBy.GOOGLE_PLAY){
			isLoggedIn = !string.IsNullOrEmpty(WolfSocial.GetGooglePlayId());
		}else if(LoginType == LoginBy.FACEBOOK){
			isLoggedIn = !string.IsNullOrEmpty(WolfSocial.GetFacebookId());
		}

		if (LoginButton){
			LoginButton.gameObject.SetActive(!isLoggedIn);
		}
		if (LogoutButton){
			LogoutButton.gameObject.SetActive(isLoggedIn);
		}
	}

	public void Start(){
		SetupLogin();
	}

	public void OnLogin(){
		if(LoginType == LoginBy.GAME_CENTER){
			// SetupLogin is passed as the callback, so the buttons swap once the login attempt
			// reports back.
			WolfSocial.InGameGameCenterLogin(SetupLogin);
		}else if (LoginType == LoginBy.GOOGLE_PLAY){
			WolfSocial.InGameGoogleLogin(SetupLogin);
		}else if(LoginType == LoginBy.FACEBOOK){
			WolfSocial.InGameFacebookLogin(SetupLogin);
		}
	}

	public void OnLogout(){
		if(LoginType == LoginBy.GAME_CENTER){
			WolfSocial.InGameGameCenterLogout();
		}else if (LoginType == LoginBy.GOOGLE_PLAY){
			WolfSocial.InGameGoogleLogout();
		}else if(LoginType == LoginBy.FACEBOOK){
			WolfSocial.InGameFacebookLogout();
		}
		SetupLogin();
	}

}
