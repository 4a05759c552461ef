/*
 * Plain data holder for an id, URL, level of detail and size string.
 */
using System.Security.Cryptography;
using System.Timers;
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

using JsonFx.Json;

public class BundleURL
{
	public string id;
	public string url;
	public ELODLevel lod;
	public string size;
	public BundleURL() {}
}
