/*
 * Dresses a titan's background: Setup loads the titan's background and portrait textures and tints
 * the listed widgets with the titan's colour. SetToLockedState greys every child widget and
 * remembers each original colour, then puts those colours back on unlock.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Full-screen titan background prefab: Setup fills its textures from the titan; the locked state
/// shows every widget of the background in grey.
/// </summary>
public class TitanBackground : MonoBehaviour
{
    [SerializeField] private UITexture backgroundTexture;
    [SerializeField] private UITexture portraitTexture;
    [SerializeField] private UIWidget[] tintedWidgets;

    private readonly Dictionary<UIWidget, Color> originalColours = new Dictionary<UIWidget, Color>();

    public TitanTemplate Titan { get; private set; }

    public void Setup(TitanTemplate titan)
    {
        Titan = titan;
        // A null titan is stored, and the textures and tints already shown stay as they are.
        if (titan == null)
        {
            return;
        }
        if (backgroundTexture != null && titan.backgroundTexture != null)
        {
            backgroundTexture.mainTexture = ResourceLoader.Instance.Load(titan.backgroundTexture, true) as Texture;
        }
        if (portraitTexture != null && titan.fullscreenPortrait != null)
        {
            portraitTexture.mainTexture = ResourceLoader.Instance.Load(titan.fullscreenPortrait, true) as Texture;
        }
        if (tintedWidgets != null && !string.IsNullOrEmpty(titan.colour))
        {
            // The titan's colour is read from a hex string, and one tint is applied to every
            // non-null listed widget.
            Color tint = StringUtils.GetColorFromHexString(titan.colour);
            foreach (UIWidget w in tintedWidgets)
            {
                if (w != null)
                {
                    w.color = tint;
                }
            }
        }
    }

    /// <summary>Greys out (bw true) or restores the colours of every widget under the background.</summary>
    public void SetToLockedState(bool bw)
    {
        // Passing true includes inactive children, so hidden widgets are greyed and restored too.
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
        {
            Color original;
            if (bw)
            {
                // A widget's colour is recorded only the first time it is greyed. Locking twice in
                // a row therefore never records the grey as the original.
                if (!originalColours.TryGetValue(w, out original))
                {
                    original = w.color;
                    originalColours[w] = original;
                }
                // These are the usual luma weights for red, green and blue, and the result is then
                // darkened to 60%. Pure white gives a grey of 1 and ends as 0.6, while the alpha
                // is kept.
                float grey = original.r * 0.299f + original.g * 0.587f + original.b * 0.114f;
                w.color = new Color(grey * 0.6f, grey * 0.6f, grey * 0.6f, original.a);
            }
            else if (originalColours.TryGetValue(w, out original))
            {
                // Widgets that were not seen when the background was locked keep their current
                // colour.
                w.color = original;
            }
        }
        if (!bw)
        {
            // Clearing after a restore lets the next lock record fresh colours, for example after
            // a later Setup changes the tint.
            originalColours.Clear();
        }
    }
}
