using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// What the game knows of the device: its model and how much detail it can afford. The levels are
/// worked out from the device's memory, first with built-in thresholds and again once the config
/// (DeviceConfig) is loaded.
/// </summary>
public static class WolfDevice
{
    public static string Model { get; private set; }
    public static string AndroidDesignName { get; private set; }
    public static bool IsLowMemory { get; set; }
    public static bool IsLowPerformance { get; set; }
    public static bool IsUltraLOD { get; set; }
    public static ELODLevel GeneralLOD { get; set; }
    public static ELODLevel LightingLOD { get; set; }

    static WolfDevice()
    {
        UpdateDeviceDetails();
    }

    public static void UpdateDeviceDetails()
    {
        Model = SystemInfo.deviceModel;
        AndroidDesignName = SystemInfo.deviceName;
        Evaluate(new DeviceConfig());
    }

    public static void UpdateUsingConfig()
    {
        Evaluate(Config.Shared != null && Config.Shared.globals != null ? Config.DeviceConfig : new DeviceConfig());
    }

    private static void Evaluate(DeviceConfig cfg)
    {
        int systemMb = SystemInfo.systemMemorySize;
        int graphicsMb = SystemInfo.graphicsMemorySize;
        IsLowMemory = systemMb < cfg.androidLowMemoryThresholdMb;
        IsLowPerformance = graphicsMb < cfg.androidLowLodGraphicsMemory || systemMb < cfg.androidLowLodSystemMemory;
        GeneralLOD = IsLowPerformance ? ELODLevel.Low : ELODLevel.High;
        LightingLOD = GeneralLOD;
        // Ultra detail only on devices with twice the memory the high level asks for.
        IsUltraLOD = !IsLowPerformance && graphicsMb >= 2 * cfg.androidLowLodGraphicsMemory && systemMb >= 2 * cfg.androidLowLodSystemMemory;
    }

    public static int GetMaxTextureSize()
    {
        return Mathf.Min(SystemInfo.maxTextureSize, Constants.MAX_TEXTURE_SIZE);
    }

    /// <summary>Blurred backgrounds need render textures and more than the low level of detail.</summary>
    public static bool IsBlurSupported()
    {
        return SystemInfo.supportsRenderTextures && !IsLowPerformance;
    }

    public static void PrintSysInfo()
    {
        Logger.InfoCh("device", "Model", Model, "Name", AndroidDesignName, "OS", SystemInfo.operatingSystem,
            "Memory", SystemInfo.systemMemorySize, "Graphics", SystemInfo.graphicsDeviceName, SystemInfo.graphicsMemorySize,
            "MaxTexture", GetMaxTextureSize(), "LowMemory", IsLowMemory, "LowPerformance", IsLowPerformance,
            "LOD", GeneralLOD, "Lighting", LightingLOD, "Ultra", IsUltraLOD);
    }
}
