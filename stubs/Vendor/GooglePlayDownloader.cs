// Stand-in for the Google Play OBB Downloader plugin (GooglePlayDownloader): plain replacement; the
// expansion files live in a folder under Application.persistentDataPath.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "obb");
    }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null)
        {
            return null;
        }
        string main = Path.Combine(expansionFilePath, "main.obb");
        return File.Exists(main) ? main : null;
    }

    public static string GetPathForSavingOBB()
    {
        return Path.Combine(GetExpansionFilePath(), "main.obb");
    }
}
