using UnityEngine;

/// <summary>
/// Fades an effect out over a short time and then destroys it.
/// </summary>
public class VFXFadeOut : MonoBehaviour
{
    public float FadeSeconds = 0.5f;

    private float fadeLeft = -1f;

    public bool Fading
    {
        get { return fadeLeft >= 0f; }
    }

    /// <summary>Fades the object out if it has a VFXFadeOut, else destroys it at once.</summary>
    public static void FadeOrDestroy(GameObject go)
    {
        if (!go)
        {
            return;
        }
        VFXFadeOut fade = go.GetComponent<VFXFadeOut>();
        if (fade)
        {
            fade.StartFade();
        }
        else
        {
            Destroy(go);
        }
    }

    public void StartFade()
    {
        if (!Fading)
        {
            fadeLeft = FadeSeconds;
        }
    }

    private void Update()
    {
        if (Fading)
        {
            fadeLeft -= Time.deltaTime;
            transform.localScale = Vector3.one * Mathf.Clamp01(fadeLeft / Mathf.Max(0.01f, FadeSeconds));
            if (fadeLeft <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
