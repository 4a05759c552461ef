/*
 * Keeps images fetched by URL and version on disk and in memory under one key, the cache file
 * path. Load reports an image as ready at once, or joins the download already running for that
 * key, or starts one, and calls back only on success. GetTexture reads the memory map first, then
 * the disk file, and never downloads, so Load must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Downloads images by URL once per version and keeps them on disk (under the image cache folder)
/// and in memory, so later loads of the same URL and version need no download.
/// </summary>
public class CachedURLImageLoader : MonoBehaviour
{
    private static CachedURLImageLoader instance;
    /// <summary>
    /// Textures by cache path; the same path keys pending and names the file on disk.
    /// </summary>
    private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Callbacks waiting on a running download, by cache path; an entry lives from the first Load
    /// until that download ends.
    /// </summary>
    private readonly Dictionary<string, List<Action<string>>> pending = new Dictionary<string, List<Action<string>>>();

    public static CachedURLImageLoader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = AppUtils.GetOrCreateStaticGameObject<CachedURLImageLoader>("CachedURLImageLoader");
            }
            return instance;
        }
    }

    private static string CachePath(string url, int version)
    {
        using (var sha = SHA1.Create())
        {
            // The URL's SHA-1 as uppercase hex without dashes gives a valid file name for any URL;
            // the version suffix, e.g. _3 for version 3, keeps each version in its own file.
            string hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", string.Empty);
            return Path.Combine(ImageCacheManager.GetDataPath(ImageCacheManager.folderName), hash + "_" + version);
        }
    }

    public bool IsLoaded(string url, int version)
    {
        // A file on disk counts as loaded before it is read into memory; GetTexture reads it on
        // first use.
        return !string.IsNullOrEmpty(url) && (textures.ContainsKey(CachePath(url, version)) || File.Exists(CachePath(url, version)));
    }

    /// <summary>Makes sure the image is cached, then calls loaded with the URL (not on failure).</summary>
    public void Load(string url, Action<string> loaded, int version)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        if (IsLoaded(url, version))
        {
            if (loaded != null)
            {
                loaded(url);
            }
            return;
        }
        string key = CachePath(url, version);
        List<Action<string>> waiting;
        // A download for this key is already running, so this caller waits for it instead of
        // starting another.
        if (pending.TryGetValue(key, out waiting))
        {
            waiting.Add(loaded);
            return;
        }
        pending[key] = new List<Action<string>> { loaded };
        StartCoroutine(Download(url, key));
    }

    private IEnumerator Download(string url, string key)
    {
        var www = new WWW(url);
        yield return www;
        // The waiting list is removed before the error check, so on failure its callbacks are
        // dropped and a later Load starts a new download.
        List<Action<string>> waiting = pending[key];
        pending.Remove(key);
        if (!string.IsNullOrEmpty(www.error))
        {
            Logger.WarnCh("asset", "Image download failed", url, www.error);
            yield break;
        }
        // A failed write only logs; the texture is still kept in memory and callbacks still run,
        // so the image works this session but is not on disk afterwards.
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(key));
            File.WriteAllBytes(key, www.bytes);
        }
        catch (IOException e)
        {
            Logger.WarnCh("asset", "Image not cached", url, e.Message);
        }
        // LoadImage resizes the texture to the decoded image, so the 2x2 size does not last.
        var texture = new Texture2D(2, 2);
        texture.LoadImage(www.bytes);
        textures[key] = texture;
        foreach (Action<string> loaded in waiting)
        {
            if (loaded != null)
            {
                loaded(url);
            }
        }
    }

    /// <summary>The cached image of the URL at the version, or null when it is not cached.</summary>
    public Texture2D GetTexture(string url, int version)
    {
        string key = CachePath(url, version);
        Texture2D texture;
        // The truth check skips textures whose Unity object was destroyed and falls back to the
        // file.
        if (textures.TryGetValue(key, out texture) && texture)
        {
            return texture;
        }
        if (!File.Exists(key))
        {
            return null;
        }
        texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(key));
        textures[key] = texture;
        return texture;
    }
}
