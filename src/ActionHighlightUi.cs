using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Marks a UI element that can be highlighted (tutorial and prompt arrows). While the session's
/// HighlightsManager lists this element's key, the highlight arrow is shown at HighlightOffset.
/// </summary>
public class ActionHighlightUi : MonoBehaviour
{
	public ActionHighlightType HighlightType = ActionHighlightType.DownArrow;
	public Vector3 HighlightOffset = new Vector3(0f, 60f, 0f);
	public string HighlightKey;

	protected bool started;
	private GameObject arrow;

	public bool IsHighlighted
	{
		get { return arrow != null && arrow.activeSelf; }
	}

	public void SetHighlightKey(string key)
	{
		HighlightKey = key;
		Refresh();
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		started = true;
		Refresh();
	}

	protected virtual void OnEnable()
	{
		Refresh();
	}

	protected virtual void OnDisable()
	{
		if (arrow != null)
		{
			arrow.SetActive(false);
		}
	}

	protected virtual void LateUpdate()
	{
		Refresh();
	}

	/// <summary>Shows or hides the arrow to match the session's highlights.</summary>
	private void Refresh()
	{
		bool on = started && !string.IsNullOrEmpty(HighlightKey) && Session.Exists && Session.Instance.Highlights != null
			&& Session.Instance.Highlights.IsHighlighted(HighlightKey);
		if (on && arrow == null)
		{
			UnityAsset asset = Config.Shared != null ? Config.Shared.uiConfig.highlightArrow : null;
			Object prefab = asset != null ? ResourceLoader.Instance.Load(asset, true) : null;
			arrow = prefab is GameObject ? NGUITools.AddChild(gameObject, (GameObject)prefab) : null;
		}
		if (arrow != null)
		{
			arrow.transform.localPosition = HighlightOffset;
			if (arrow.activeSelf != on)
			{
				arrow.SetActive(on);
			}
		}
	}
}
