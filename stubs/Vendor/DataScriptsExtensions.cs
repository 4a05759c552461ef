// Stand-in for the Data.Scripts.Extensions helpers (WWWHelper, NetworkUtils): plain replacement that
// downloads through the engine stand-in's WWW and gunzips.
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace Data.Scripts.Extensions
{
    public static class WWWHelper
    {
        /// <summary>Downloads the url, trying again up to retries more times on error; the last WWW goes to onDone.</summary>
        public static IEnumerator Download(string url, Action<WWW> onDone, int retries = 0)
        {
            WWW www = null;
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                www = new WWW(url);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    break;
                }
            }
            onDone?.Invoke(www);
        }
    }

    public static class NetworkUtils
    {
        public static byte[] Decompress(byte[] gzipped)
        {
            using (var input = new GZipStream(new MemoryStream(gzipped), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
