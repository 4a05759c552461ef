using UnityEngine;

#if UNITY_ANDROID
public class AndroidIdentity : MonoBehaviour
{
	private static AndroidJavaObject nativeInterface;

	public delegate void OnRecieveAdvertisingIdDelegate(string id, bool adTrackingLimited);
	public OnRecieveAdvertisingIdDelegate OnRecieveAdvertisingId;

	private static AndroidIdentity instance = null;

	public static AndroidIdentity GetInstance()
	{
		if (instance == null) {
			var go = GameObject.Find("/AndroidIdentity");
			if (go == null) {
			    Logger.InfoCh("analytics", "Creating instance of android identity.");
				go = new GameObject("AndroidIdentity");
				GameObject.DontDestroyOnLoad(go);
				instance = go.AddComponent<AndroidIdentity>();
			}
			else {
			    Logger.InfoCh("analytics", "Finding instance of android identity.");
				instance = go.GetComponent<AndroidIdentity>();
			}
		}
		if (instance == null) {
			Logger.ErrorCh("analytics", 37, "Instance of android identity not available.");
		}
		return instance;
	}
	
	public void RequestAdvertisingId()
	{
		//See http://answers.unity3d.com/questions/780518/cant-call-findclass-on-android-plugin-using-nativew.html
		AndroidJNI.AttachCurrentThread();
		if (nativeInterface == null) {
			try {
				nativeInterface = new AndroidJavaClass("com.drarara.android.identity.Identity");
			}
			catch (AndroidJavaException caught) {
                Logger.ErrorCh("analytics", 37, "Couldn't get the AndroidJNI interface for Android-Identity. Exception was: " + caught.Message);
			}
		}
		if (nativeInterface != null) {
			try {
				nativeInterface.CallStatic("getAdvertisingId");
			}
			catch (AndroidJavaException caught) {
                Logger.ErrorCh("analytics", 37, "Couldn't call the Identity.getAdvertisingId() method. Exception was: " + caught.Message);
			}
		}
	}

	//Unity Native Bridge method called when we get the Advertising Id (ie. will always be called after we make the initial request) 
	private void RecieveAdvertisingLimited()
	{
		if(OnRecieveAdvertisingId != null) {
			OnRecieveAdvertisingId(null, true);
		}
	}

	//Unity Native Bridge method called when we get the Advertising Id (ie. will always be called after we make the initial request) 
	private void RecieveAdvertisingId(string id)
	{
		if (OnRecieveAdvertisingId != null) {
			OnRecieveAdvertisingId(id, false);
		}
	}
}
#else
public class AndroidIdentity : MonoBehaviour	{
	public delegate void OnRecieveAdvertisingIdDelegate(string id, bool adTrackingLimited);
	public OnRecieveAdvertisingIdDelegate OnRecieveAdvertisingId;
	
	private static AndroidIdentity instance = null;
	
	public static AndroidIdentity GetInstance() {
		if (instance == null) {
			var go = GameObject.Find("/AndroidIdentity");
			if (go == null) {
				go = new GameObject("AndroidIdentity");
				GameObject.DontDestroyOnLoad(go);
				instance = go.AddComponent<AndroidIdentity>();
			} else {
				instance = go.GetComponent<AndroidIdentity>();
			}
		}
		return instance;
	}
	
	public void RequestAdvertisingId() {
	}
	
	//Unity Native Bridge method called when we get the Advertising Id (ie. will always be called after we make the initial request) 
	private void RecieveAdvertisingLimited() {
		if(OnRecieveAdvertisingId != null) {
			OnRecieveAdvertisingId(null, true);
		}
	}
	
	//Unity Native Bridge method called when we get the Advertising Id (ie. will always be called after we make the initial request) 
	private void RecieveAdvertisingId(string id) {
		if (OnRecieveAdvertisingId != null) {
			OnRecieveAdvertisingId(id, false);
		}
	}
}
#endif
