using UnityEngine;

/// <summary>
/// Marks a UI collider whose touches should not count as touching the UI: RootUI lets taps on it
/// through to the world below.
/// </summary>
public class SAUITouchHitPassThough : MonoBehaviour
{
}
