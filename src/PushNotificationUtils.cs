using UnityEngine;

/// <summary>
/// Push permission through the device's notification service: asking shows its prompt, and the
/// checks report whether the player has granted it.
/// </summary>
public static class PushNotificationUtils
{
	public static void AskForPushNotification()
	{
		LocalNotifications.RequestPermission();
	}

	static bool CheckPushRegistration()
	{
		return LocalNotifications.PermissionGranted;
	}
	
	public static bool IsPushRegistered()
	{
		return CheckPushRegistration();
	}
}
