// Stand-in for the native device-identity plugin (UniqueDevice): plain replacement for a device with
// no advertising id and ad tracking off.
public static class UniqueDevice
{
    public static bool GetAdvertisingTrackingEnabled() { return false; }
    public static string GetAdvertisingId() { return string.Empty; }
    public static string GetCinta() { return string.Empty; }
}
