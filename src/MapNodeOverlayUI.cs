using UnityEngine;

/// <summary>
/// UI overlay that sits over a map node (campaign, alliance or world map) and shows its state. The
/// node view hands itself over with SetView; Populate refills the overlay from it, and a tap on the
/// overlay is passed on to the node.
/// </summary>
public class MapNodeOverlayUI : MonoBehaviour
{
	[SerializeField] protected UILabel nameLabel;
	[SerializeField] protected UILabel subtitleLabel;

	public BaseMapNodeView NodeView { get; private set; }

	public BaseMapNodeView GetNodeView()
	{
		return NodeView;
	}

	public void SetView(BaseMapNodeView nodeView)
	{
		NodeView = nodeView;
		Populate();
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		if (NodeView == null && (object)NodeView != null)
		{
			// The node went away; its overlay goes with it.
			Destroy(gameObject);
		}
	}

	/// <summary>Fills the overlay from NodeView; an overlay that shows the node's state fills its own labels.</summary>
	protected virtual void Populate()
	{
	}

	private void OnClick()
	{
		OnColliderClicked();
	}

	protected virtual void OnColliderClicked()
	{
		if (NodeView != null)
		{
			NodeView.OnOverlayClicked();
		}
	}
}
