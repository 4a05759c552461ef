/*
 * Fills a ring over a held building as the hold goes on. The caller starts it with a duration and
 * ends it with FinishedFilling or CancelFilling.
 */
using UnityEngine;

/// <summary>
/// Ring that fills around a held building until the hold turns into editing.
/// </summary>
public class TouchTimerRing : MonoBehaviour
{
    public UISprite Ring;

    private float duration;
    private float elapsed;

    public bool Filling { get; private set; }

    public float Progress
    {
        // For example, 1.5 s of a 2 s hold gives 0.75. A duration of zero or less reads as already
        // full.
        get { return duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f; }
    }

    public void StartFilling(Vector3 viewPosition, float seconds)
    {
        duration = seconds;
        elapsed = 0f;
        Filling = true;
        transform.position = TileViewUtils.UIPositionFromWorldView(viewPosition, transform);
        gameObject.SetActive(true);
    }

    public void FinishedFilling()
    {
        Filling = false;
        gameObject.SetActive(false);
    }

    public void CancelFilling()
    {
        Filling = false;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Filling)
        {
            // Elapsed keeps growing past the duration, but Progress clamps it, so the ring stays
            // full until the caller ends it.
            elapsed += Time.deltaTime;
            if (Ring != null)
            {
                Ring.fillAmount = Progress;
            }
        }
    }
}
