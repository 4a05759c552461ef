/*
 * Caches generated textures as PNG files under the persistent data folder so later loads read them
 * from disk instead of rebuilding them. CacheImage either builds the texture directly or reads or
 * writes a versioned file, and IsEnabled gates it on the editor, a feature flag and earlier write
 * failures. A failed write sets a static flag that turns caching off for the rest of the session;
 * ClearCache deletes the folder only while caching is enabled.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using com.torvinex.wolf.config;

public static class ImageCacheManager
{
    public const string folderName = "ImgCache";

    /// <summary>
    /// Set after a failed write and never reset, so it lasts until the app restarts.
    /// </summary>
    private static bool ErrorDisabled = false;
    public static bool IsEnabled
    {
        get
        {
            if (ErrorDisabled)
                return false;
            
            if (Application.isEditor) // faster reload during dev
                return false;
            
            if (!ConfigUtils.Resolve(Config.Shared.feature.useJpegCaching, false))
                return false;
            
            return true;
        }
    }

    /// <summary>
    /// returns the persistent read / write path for the given folder
    /// WIN: C:/Users/USER/AppData/LocalLow/DevName/ProductName/
    /// MAC: /Users/USER/Library/Caches/DevName/ProductName/
    /// </summary>
    public static string GetDataPath(string folder)
    {
        string path = Application.persistentDataPath;
        
        path = Path.Combine(path, folder);
        return path;
    }

    public static void ClearCache()
    {
        if (!IsEnabled)
            return;
        
        string path = GetDataPath(folderName);
        Logger.LogCh("asset", "Clearing Cache Folder: " + path);
        
        DirectoryInfo dirInfo = new DirectoryInfo(path);
        if (dirInfo.Exists)
            dirInfo.Delete(true);
    }

    public static Texture2D CacheImage(string guid, UnityAsset asset, ResourceLink link)
    {
        // The asset path names the cache file; the guid is only used when there is no asset.
        string file = (asset != null) ? asset.path : guid;

        // A cacheVersion of zero or below opts the asset out of disk caching.
        if (!IsEnabled || asset == null || asset.cacheVersion <= 0)
            return TextureUtils.CreateTexture2D(link, file);

        string path = GetDataPath(folderName);
        DirectoryInfo dirInfo = new DirectoryInfo(path);
        
        if (!dirInfo.Exists)
        {
            Logger.LogCh("asset", "Creating Cache Folder: " + path);
            dirInfo.Create();
        }

        // For example, "ui/bg.jpg" with cacheVersion 3 becomes "ui/bg_3", saved as "ui/bg_3.png";
        // bumping the version makes a new file name, so stale files are skipped.
        file = file.Replace(".jpg", string.Format("_{0}", asset.cacheVersion));
        
        string filePath = string.Format("{0}/{1}.png", path, file);
        FileInfo fileInfo = new FileInfo(filePath);
        
        Texture2D retval;
        if (fileInfo.Exists)
        {
            Logger.LogCh("asset", "Loading Cached Jpeg: " + filePath);
            byte[] bytes = File.ReadAllBytes(filePath);
            // The 2x2 size is a placeholder; LoadImage replaces it with the stored image's
            // dimensions.
            retval = new Texture2D(2, 2);
            retval.LoadImage(bytes);
        }
        else
        {
            Logger.LogCh("asset", "Saving Cached Jpeg: " + filePath);
            retval = TextureUtils.CreateTexture2D(link, file);

            // encode to png when saving, since serializing the png when creating a Texture2D is slightly faster
            byte[] bytes = retval.EncodeToPNG();
            try
            {
                File.WriteAllBytes(filePath, bytes);
            }
            catch (System.Exception e)
            {
                Logger.LogCh("asset", "Unable to save Cached Jpeg, disabling caching this session: " + e.Message);
                ErrorDisabled = true;
            }
        }
        return retval;
    }
}
