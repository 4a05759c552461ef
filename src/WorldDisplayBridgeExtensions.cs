using com.torvinex.wolf.config;

/// <summary>
/// SetHud with preloading: a preloaded HUD is made now but kept hidden until shown.
/// </summary>
public static class WorldDisplayBridgeExtensions
{
    public static void SetHud(this WorldDisplayBridge bridge, HudType type, bool canExit = true, bool hidden = false, bool preload = false)
    {
        bridge.SetHud(type, canExit, hidden || preload);
    }
}
