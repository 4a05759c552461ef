using UnityEngine;

/// <summary>
/// Sprite that can also show a plain texture (portraits, downloaded images) and fits it into the
/// widget by Mode. Center is the part of the image to show, in normalized x, y, width, height.
/// </summary>
public class UIScalingSprite : UISprite
{
	public enum ScalingMode
	{
		/// <summary>Stretches the image over the whole widget.</summary>
		ScaleToFit,
		/// <summary>Keeps the aspect ratio, covering the widget.</summary>
		AspectRatio,
		/// <summary>Keeps the aspect ratio, fitting inside the widget.</summary>
		FitInside,
		/// <summary>Covers the widget, choosing the axis from the image shape.</summary>
		ScaleToFillAuto,
	}

	public ScalingMode Mode = ScalingMode.ScaleToFit;
	public Rect Center = new Rect(0f, 0f, 1f, 1f);

	private Texture texture;

	public override Texture mainTexture
	{
		get { return texture != null ? texture : base.mainTexture; }
		set { texture = value; MarkAsChanged(); }
	}

	/// <summary>Size the shown image takes inside the widget for the current mode.</summary>
	public Vector2 GetDrawnSize()
	{
		Vector2 box = localSize;
		float imageW = 0f, imageH = 0f;
		if (texture != null)
		{
			imageW = texture.width * Center.width;
			imageH = texture.height * Center.height;
		}
		else
		{
			UISpriteData sp = GetAtlasSprite();
			if (sp != null)
			{
				imageW = sp.width * Center.width;
				imageH = sp.height * Center.height;
			}
		}
		if (imageW <= 0f || imageH <= 0f || Mode == ScalingMode.ScaleToFit)
		{
			return box;
		}
		float sx = box.x / imageW, sy = box.y / imageH;
		bool cover = Mode == ScalingMode.AspectRatio || Mode == ScalingMode.ScaleToFillAuto;
		float s = cover ? Mathf.Max(sx, sy) : Mathf.Min(sx, sy);
		return new Vector2(imageW * s, imageH * s);
	}
}
