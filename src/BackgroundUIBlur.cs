/*
 * Shows a full-screen blurred backdrop behind other widgets. A caller gets a texture from
 * GetOrCreateRenderSource, draws into it, and calls BlurIn. Update then blurs it again each frame
 * during the fade-in while easing the tilt parallax from 0 to 1. BlurOut fades the alpha, then
 * deactivates the object and releases the source. EnsureInit lazily adds the texture widget, the
 * tilt component and the blur material the first time either entry point is used.
 */
using UnityEngine;

public class BackgroundUIBlur : MonoBehaviour
{
	private Texture renderSource;
	private Material material;
	private UITexture uiTexture;
	private BackgroundUIAcclerometer accelBackground;
	private float blurInTime;
	private int inOutDirection;		// 1:In, -1:Out, 0:NoEffect
	
	public BackgroundUIBlur()
	{
	}
	
	void EnsureInit()
	{
		// uiTexture acts as the initialized flag, so the components are added only once.
		if(uiTexture)
		{
			return;
		}

		uiTexture = gameObject.AddComponent<UITexture>();
		uiTexture.transform.localPosition = new Vector3(0,0,1000);
		// The lowest depth makes it draw before the other widgets.
		uiTexture.depth = -10000;
		
		accelBackground = gameObject.AddComponent<BackgroundUIAcclerometer>();
		accelBackground.SetToScreenSize();
		
		if(!material)
		{
			material = new Material( Shader.Find( "TorviNex/BlurPass" ) );
		}
	}

	public void BlurIn( Texture render )
	{
		EnsureInit();

		// A different texture releases the old source first. Passing the same texture keeps it.
		if(render != renderSource)
		{
			CleanSourceTexture();

			renderSource = render;
			uiTexture.mainTexture = render;
		}

		gameObject.SetActive(true);
		
		blurInTime = 0.0f;
		inOutDirection = 1;
		
		uiTexture.alpha = 1.0f;
		
		if(accelBackground != null)
		{
			// Multiplier 0 shrinks the widget back to base size and resets input. Update then
			// eases the multiplier back up to 1.
			accelBackground.SetMultiplier(0);
			accelBackground.ResetInput();
		}
		
		DoBlurPass(3.0f);
	}
	
	void Update()
	{
		if(inOutDirection > 0)
		{
			// The fade-in lasts at least 0.5 s. Each frame blurs the source again, so the passes
			// build on the previous result.
			var blurInDuration = Mathf.Max(0.5f, RootUI.Instance.DialogFadeIn);
			
			if(blurInTime < blurInDuration)
			{
				DoBlurPass(6.5f);
				blurInTime += Time.deltaTime;
				
				if(blurInTime >= blurInDuration)
				{
					blurInTime = blurInDuration;
					inOutDirection = 0;
				}
				
				var multiplier = BackgroundUIAcclerometer.EaseInOut(0, 1, Mathf.Clamp(blurInTime/blurInDuration, 0, 1));
				
				if(accelBackground != null)
				{
					accelBackground.SetMultiplier(multiplier);
				}
			}
		}
		else if(inOutDirection < 0)
		{
			if(uiTexture && uiTexture.alpha > 0.0f)
			{
				uiTexture.alpha -= Time.deltaTime * 2;
				if(accelBackground != null)
				{
					// Alpha falls 2 per second, so the fade takes about 0.5 s. (alpha-0.5)*2 takes
					// the multiplier from 1 at alpha 1 to 0 at alpha 0.5, and it is clamped to 0
					// below that.
					accelBackground.SetMultiplier((uiTexture.alpha - 0.5f)*2);
				}
			}
			else
			{
				inOutDirection = 0;
				
				gameObject.SetActive(false);
				
				CleanSourceTexture();
			}
		}
	}
	
	void DoBlurPass(float spread = 1.0f)
	{
		if(WolfDevice.IsBlurSupported())
		{
			var rtSource = renderSource as RenderTexture;
			
			if(rtSource != null)
			{
				if(!rtSource.IsCreated())
				{
					return;
				}
				
				if(material)
				{
					material.SetFloat("Spread", spread);
				}
				
				var oldRT = RenderTexture.active;
				RenderTexture.active = rtSource;
				
				// The source is downsampled through the material into a quarter-size target, then
				// copied back up. The blurred result replaces the source contents.
				var rtTemp = RenderTexture.GetTemporary((int)(rtSource.width*0.25f),(int)(rtSource.height*0.25f),0);

				if(rtTemp==null)
				{
					return;
				}

				if(material)
				{
					Graphics.Blit(rtSource, rtTemp, material);
				}
				else
				{
					Graphics.Blit(rtSource, rtTemp);
				}

				rtSource.DiscardContents();

				Graphics.Blit(rtTemp, rtSource );
				
				RenderTexture.ReleaseTemporary(rtTemp);
				RenderTexture.active = oldRT;
			}
		}
	}
	
	public void BlurOut()
	{
		if(!uiTexture)
		{
			return;
		}

		inOutDirection = -1;
	}

	public void BlurOutImmediate()
	{
		if(!uiTexture)
		{
			return;
		}
		
		inOutDirection = 0;
		
		gameObject.SetActive(false);
		
		CleanSourceTexture();
	}
		
	public Texture GetOrCreateRenderSource()
	{
		EnsureInit();

		if(renderSource == null)
		{
			if(WolfDevice.IsBlurSupported())
			{
				// A temporary screen-size target with a 16-bit depth buffer. CleanSourceTexture
				// returns it with ReleaseTemporary.
				renderSource = RenderTexture.GetTemporary(Screen.width, Screen.height, 16);
			}
			else if(RootUI.Instance.BlurredBackground != null)
			{
				renderSource = RootUI.Instance.BlurredBackground;
			}
			else
			{
				// old platform
				var blank = new Texture2D(2,2);
				for(int x=0;x<blank.width;++x)
				{
					for(int y=0;y<blank.height;++y)
					{
						blank.SetPixel(x,y,Color.black);
					}
				}
				blank.Apply();
				renderSource = blank;
			}
			
			uiTexture.mainTexture = renderSource;
		}

		return renderSource;
	}
	
	void OnDestroy()
	{
		CleanSourceTexture();
		
		if(material)
		{
			Object.Destroy(material);
		}
	}
	
	void CleanSourceTexture()
	{
		if(uiTexture)
		{
			uiTexture.mainTexture = null;
		}
		
		if(renderSource)
		{
			if(WolfDevice.IsBlurSupported())
			{
				var textureSource = renderSource as RenderTexture;
				
				if(textureSource != null)
				{
					RenderTexture.ReleaseTemporary(textureSource);
				}
			}
			else
			{
				// When no shared blurred image exists, the source is the generated black texture,
				// so it is destroyed. A shared image is left untouched.
				if(RootUI.Instance.BlurredBackground == null)
				{
					Object.Destroy(renderSource);
				}
			}
			
			renderSource = null;
		}
	}
}
