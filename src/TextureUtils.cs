/*
 * Builds Texture2D objects from encoded image bytes, optionally merged with a separate alpha
 * image. Colour-only data is loaded directly as RGB24. With alpha data, both images are loaded and
 * combined by a composer shader into a temporary render target at an optional scale. The result is
 * read back into an ARGB32 texture, and the intermediate textures are destroyed.
 */
using UnityEngine;

public static class TextureUtils
{
	/// <summary>
	/// The texture is renamed and given the link's wrap mode after it is built; null is returned
	/// when the link has no colour image data.
	/// </summary>
	public static Texture2D CreateTexture2D( ResourceLink resourceLink, string name="" )
	{
		var tex = CreateTexture2D(resourceLink.JpegData, resourceLink.AlphaJpegData, GetJpgLodScale(resourceLink) );
		if(tex == null)
		{
			return null;
		}
		tex.name = name;
		tex.wrapMode = resourceLink.JpegWrapMode;
		return tex;
	}
	
	public static Texture2D CreateTexture2D( byte[] rgbData, byte[] alphaData, float scale=1.0f )
	{
		if(rgbData == null || rgbData.Length == 0)
		{
			return null;
		}
		
		Texture2D tex;
	
		var rgbTex = CreateTexture2D( rgbData, TextureFormat.RGB24 );
				
		if(alphaData != null && alphaData.Length > 0 )
		{
			var alphaTex = CreateTexture2D( alphaData, TextureFormat.Alpha8 );
			// The scale sets the output size: 512×256 at 0.5 gives a 256×128 target.
			var rt = RenderTexture.GetTemporary( Mathf.CeilToInt(rgbTex.width*scale), Mathf.CeilToInt(rgbTex.height*scale), 0);
			var oldRT = RenderTexture.active;
			RenderTexture.active = rt;
			var fillTexture = UIUtils.GetSharedBlankTexture();
			// The target is filled with the shared blank texture before compositing.
			Graphics.Blit( fillTexture, rt );
			
			rgbTex.wrapMode = TextureWrapMode.Clamp;
			alphaTex.wrapMode = TextureWrapMode.Clamp;
			
			var composerMaterial = GetComposerMaterial();
			composerMaterial.SetTexture( "_MainTex", rgbTex );
			composerMaterial.SetTexture( "_AlphaTex", alphaTex );
			
			Graphics.Blit(rgbTex, rt, composerMaterial);
			GameObjectUtils.Destroy(rgbTex);
			GameObjectUtils.Destroy(alphaTex);
			
			tex = new Texture2D( rt.width, rt.height, TextureFormat.ARGB32, false);
			tex.hideFlags = HideFlags.DontSave;
			
			// ReadPixels copies from the active render target, so rt must stay active until the
			// read is done.
			tex.ReadPixels( new Rect(0, 0, rt.width, rt.height), 0,0, false );
			tex.Apply();
			
			RenderTexture.active = oldRT;
			RenderTexture.ReleaseTemporary(rt);
		}
		else
		{
			tex = rgbTex;
		}
		
		return tex;
	}

	public static float GetJpgLodScale( ResourceLink resourceLink )
	{
		// A scale below 1 applies only to low-memory, low-performance devices, only when alpha
		// data exists, and only when the configured scale is positive.
		if(resourceLink != null && resourceLink.AlphaJpegData != null &&
		   resourceLink.AlphaJpegData.Length>0 && WolfDevice.IsLowMemory && WolfDevice.IsLowPerformance &&
		   Config.Globals.lodLowJpgScaling>0)
		{
			return Config.Globals.lodLowJpgScaling;
		}
		
		return 1;
	}
	
	static Texture2D CreateTexture2D(byte[] data, TextureFormat format)
	{
		// LoadImage resizes the 1×1 placeholder. On failure the texture is still returned, and
		// only a log line is written.
		var tex = new Texture2D(1,1, format, false);
		
		if(!tex.LoadImage(data))
		{
			Logger.LogCh("asset", "Invalid JPEG data");
		}
		
		return tex;
	}
	
	
	static Material GetComposerMaterial()
	{
		if(composerMaterial == null)
		{
			// The material is created on first use and cached in the static field for later calls.
			composerMaterial = new Material( Shader.Find( "Hidden/TorviNex/Composer" ) );
		}
		
		return composerMaterial;
	}
	
	static Material composerMaterial;
}
