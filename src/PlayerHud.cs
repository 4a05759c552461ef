using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's resources and profile strip shown on top of map and village HUDs; its anchors
/// slide with the HUD that holds it.
/// </summary>
public class PlayerHud : MonoBehaviour
{
    public List<Transform> ScreenAnchors = new List<Transform>();
}
