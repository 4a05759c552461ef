using System;
using System.Collections.Generic;
using System.Text;

#if UNITY_ANDROID
public static class UserFingerPrintingUtils
{
    private static string advertisingId = string.Empty;
    private static bool adTrackingLimited = false;

	public static void SendFingerPrint()
	{
		if (string.IsNullOrEmpty(advertisingId)) {
			RequestAdvertisingIdentifier();
		}
		else {
			ActuallySendFingerPrint();
		}
	}
	
	private static void RequestAdvertisingIdentifier()
	{
        Logger.InfoCh("analytics", "Requesting advertising identifier...");
		AndroidIdentity.GetInstance().OnRecieveAdvertisingId+= OnRecieveAdvertisingId;
		AndroidIdentity.GetInstance().RequestAdvertisingId();
	}
	
	private static void OnRecieveAdvertisingId(string id, bool limited)
	{
        Logger.InfoCh("analytics", "Recieved advertising identifier '" + id + "' and " + (limited ? "ad tracking IS limited" : "ad tracking is NOT limited") + ".");
		advertisingId = id;
		adTrackingLimited = limited;
		AndroidIdentity.GetInstance().OnRecieveAdvertisingId-= OnRecieveAdvertisingId;
		ActuallySendFingerPrint();
	}
	
	private static string GetClide()
	{
		string clide = null;
        if (Session.HasProfile) {
            clide = Session.Instance.Profile.Clide;
        }
        return clide;
	}
	
	private static string GetGoogleId()
	{
        return WolfSocial.GetGooglePlayId();
	}
	
	private static string GetGameCentreId()
	{
        return WolfSocial.GetGameCenterId();
	}

	private static string GetFacebookId()
	{
        return WolfSocial.GetFacebookId();
	}
	
	private static string GetDeviceToken()
	{
		string deviceToken = null;
		if (UniqueDevice.GetAdvertisingTrackingEnabled()) {
			deviceToken = UniqueDevice.GetAdvertisingId();
		}
		return deviceToken;
	}

	private static string GetAdvertisingId()
	{
		string advertisingId = null;
		if (!adTrackingLimited) {
			advertisingId = UserFingerPrintingUtils.advertisingId;
		}
		return advertisingId;
	}

	private static void ActuallySendFingerPrint()
	{
        var fingerPrintData = new Dictionary<string, string>
		{	
			{"AdvertisingId", GetAdvertisingId()},
			{"AdTrackingLimited", adTrackingLimited.ToString()},
			{"Cinta", UniqueDevice.GetCinta()},
			{"Clide", GetClide()},
            {"FacebookId", MakeSafeForJson(GetFacebookId())},
            {"GoogleId", MakeSafeForJson(GetGoogleId())},
            {"GameCentreId", MakeSafeForJson(GetGameCentreId())},
			{"DeviceToken", GetDeviceToken()}
		};
        Logger.InfoCh("analytics", "User Fingerprint " + JsonFx.Json.JsonWriter.Serialize(fingerPrintData));

        Analytics.TrackEvent("user_fingerprint", fingerPrintData);
	}
    private static string MakeSafeForJson(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            bool foundSurrogate = false;
            StringBuilder sb = new StringBuilder();
            char c;
            foreach (char ch in value)
            {
                c = ch;
                if (Char.IsSurrogate(c))
                {
                    sb.Append('?');
                    foundSurrogate = true;
                }
                else
                {
                    sb.Append(c);
                }
            }
            if (foundSurrogate)
            {
                Logger.WarnCh("analytics", "User Fingerprint would have contained surrogate characters, so they were replaced to make it safe.");
            }
            return sb.ToString();
        }
        return value;
    }
}
#else
public static class UserFingerPrintingUtils {
    public static void SendFingerPrint() { }
}
#endif
