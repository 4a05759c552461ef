using System.Collections.Generic;
using UnityEngine;

/// <summary>Small helpers for NGUI widgets: grey-out, anchor refresh and shared textures.</summary>
public static class UIUtils
{
	public static readonly Color YellowColor = new Color(1f, 0.84f, 0.2f, 1f);

	private static readonly Dictionary<UIWidget, Color> grayscaled = new Dictionary<UIWidget, Color>();
	private static Texture2D blankTexture;

	/// <summary>Shows the widget in grey (its colour's luminance), remembering the colour to restore.</summary>
	public static void Grayscale(UIWidget widget)
	{
		if (widget == null)
		{
			return;
		}
		Color original;
		if (!grayscaled.TryGetValue(widget, out original))
		{
			grayscaled[widget] = original = widget.color;
		}
		float grey = original.r * 0.3f + original.g * 0.59f + original.b * 0.11f;
		widget.color = new Color(grey * 0.6f, grey * 0.6f, grey * 0.6f, original.a);
	}

	/// <summary>Gives a greyed widget its colour back.</summary>
	public static void UnsetGrayscale(UIWidget widget)
	{
		Color original;
		if ((object)widget == null)
		{
			return;
		}
		if (widget != null && grayscaled.TryGetValue(widget, out original))
		{
			widget.color = original;
		}
		grayscaled.Remove(widget);
	}

	/// <summary>Like UnsetGrayscale, also forgetting widgets that were destroyed meanwhile.</summary>
	public static void CleanGrayscale(UIWidget widget)
	{
		UnsetGrayscale(widget);
		var dead = new List<UIWidget>();
		foreach (UIWidget w in grayscaled.Keys)
		{
			if (w == null)
			{
				dead.Add(w);
			}
		}
		foreach (UIWidget w in dead)
		{
			grayscaled.Remove(w);
		}
	}

	/// <summary>Re-applies the anchors of every widget and panel under the object.</summary>
	public static void UpdateAllAnchors(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		foreach (UIRect rect in go.GetComponentsInChildren<UIRect>(true))
		{
			rect.UpdateAnchors();
		}
	}

	/// <summary>A small transparent black texture shared by everyone (for clearing render targets).</summary>
	public static Texture2D GetSharedBlankTexture()
	{
		if (blankTexture == null)
		{
			blankTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
			Color clear = new Color(0f, 0f, 0f, 0f);
			for (int x = 0; x < 2; x++)
			{
				for (int y = 0; y < 2; y++)
				{
					blankTexture.SetPixel(x, y, clear);
				}
			}
			blankTexture.Apply();
		}
		return blankTexture;
	}
}
