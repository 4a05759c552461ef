using UnityEngine;

/// <summary>
/// Both checks always report registered, and asking for permission does nothing.
/// </summary>
public static class PushNotificationUtils
{
	public static void AskForPushNotification()
	{
	}

	static bool CheckPushRegistration()
	{
		return true;
	}
	
	public static bool IsPushRegistered()
	{
		return true;
	}
}
