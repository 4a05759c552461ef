using UnityEngine;

/// <summary>
/// Column of toasts ("Toaster" in the HUD): new toasts go on top and push older ones down, and at
/// most MaxToasts stay, the oldest leaving first.
/// </summary>
public class ToastStacker : MonoBehaviour
{
	public Toast ToastPrefab;
	public int MaxToasts = 3;
	public float Spacing = 90f;

	public Toast Spawn()
	{
		return ToastPrefab == null ? null : Add(ToastPrefab.gameObject);
	}

	public Toast Add(GameObject prefab)
	{
		GameObject go = NGUITools.AddChild(gameObject, prefab);
		Toast toast = go.GetComponent<Toast>() ?? go.AddComponent<Toast>();
		go.transform.SetAsFirstSibling();
		while (transform.childCount > MaxToasts)
		{
			Transform oldest = transform.GetChild(transform.childCount - 1);
			oldest.parent = null;
			Destroy(oldest.gameObject);
		}
		Reposition(null);
		return toast;
	}

	/// <summary>Lays the toasts out top down, skipping one that is being removed.</summary>
	public void Reposition(Toast leaving)
	{
		int slot = 0;
		foreach (Transform child in transform)
		{
			if (leaving != null && child == leaving.transform)
			{
				continue;
			}
			child.localPosition = new Vector3(0f, -Spacing * slot++, 0f);
		}
	}
}
