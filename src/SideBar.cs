using UnityEngine;

/// <summary>
/// The chat side panel (global and alliance chat). One at a time: Current is the open one. Its
/// prefab ships with the app (baked), so it can be preloaded during login.
/// </summary>
public class SideBar : MonoBehaviour
{
	public static SideBar Current { get; private set; }

	public SideBarContent Content;

	/// <summary>The side panel prefab from the app's resources.</summary>
	public static Object LoadBakedPrefab()
	{
		return RootUI.LoadUIPrefab<SideBar>();
	}

	public static SideBar Show()
	{
		if (Current)
		{
			Current.gameObject.SetActive(true);
			return Current;
		}
		return RootUI.AddPrefab<SideBar>(LoadBakedPrefab());
	}

	private void Awake()
	{
		Current = this;
		if (Content == null)
		{
			Content = GetComponentInChildren<SideBarContent>(true);
		}
	}

	public void Close()
	{
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		if (Current == this)
		{
			Current = null;
		}
	}
}
