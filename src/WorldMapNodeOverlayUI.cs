using UnityEngine;

/// <summary>Overlay over a world map node, with an active look and a disabled look.</summary>
public class WorldMapNodeOverlayUI : MapNodeOverlayUI
{
	[SerializeField] protected GameObject activeNode;
	[SerializeField] protected GameObject disabledNode;
}
