using UnityEngine;

/// <summary>
/// Falls back to the DefaultNode if there are no active events
/// </summary>
public class ShopResourceSelector : MonoBehaviour, Symbolic
{	
	[SymbolInternal()]
	public GameObject DefaultNode;
	[SymbolInternal()]
	public GameObject EventNode;
	
	/// <summary>
	/// Checked once on Awake; events starting or ending later do not switch the nodes.
	/// </summary>
	private void Awake()
	{		
		com.torvinex.wolf.liveconfig.PointsEvent[] events = ResourceDropEventUtils.GetActiveEvents();
		
		bool hasActive = events.Length > 0;
		
		DefaultNode.SetActiveIfExists(!hasActive);
		EventNode.SetActiveIfExists(hasActive);
	}
}
