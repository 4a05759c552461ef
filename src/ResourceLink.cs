/*
 * ScriptableObject carrying either an object reference with a sprite name or raw JPEG bytes with
 * separate alpha bytes and a wrap mode.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public sealed class ResourceLink : ScriptableObject 
{
    [HideInInspector] public Object Resource = null;
    [HideInInspector] public string SpriteName = null;

    [HideInInspector] public byte[] JpegData;
    [HideInInspector] public byte[] AlphaJpegData;
    [HideInInspector] public TextureWrapMode JpegWrapMode;

    /// <summary>
    /// The match is case-sensitive, so ".JPG" returns false.
    /// </summary>
    public static bool IsJpeg(string filePath)
    {
        return filePath.EndsWith(".jpg") || filePath.EndsWith(".jpeg");
    }
}
