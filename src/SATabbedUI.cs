using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tab strip: each added tab is a button and a content object. Clicking a tab (or SetActiveTab)
/// shows its content, hides the others, presses its button and raises TabChanged.
/// </summary>
public class SATabbedUI : MonoBehaviour
{
	public event Action<int> TabChanged;

	public readonly List<ButtonSymbol> Tabs = new List<ButtonSymbol>();
	public readonly List<GameObject> TabContents = new List<GameObject>();
	/// <summary>Width the tab buttons share when resized to fit.</summary>
	public float StripWidth = 800f;

	public int ActiveTabIndex { get; private set; }

	public ButtonSymbol ActiveTab
	{
		get { return ActiveTabIndex >= 0 && ActiveTabIndex < Tabs.Count ? Tabs[ActiveTabIndex] : null; }
	}

	public void AddTab(ButtonSymbol button, GameObject content)
	{
		Tabs.Add(button);
		TabContents.Add(content);
		button.OnClick += HandleTabClicked;
		if (content != null)
		{
			content.SetActive(Tabs.Count - 1 == ActiveTabIndex);
		}
	}

	public void ClearAllTabs()
	{
		foreach (ButtonSymbol button in Tabs)
		{
			if (button != null)
			{
				button.OnClick -= HandleTabClicked;
			}
		}
		Tabs.Clear();
		TabContents.Clear();
		ActiveTabIndex = 0;
	}

	private void HandleTabClicked(ButtonSymbol button)
	{
		int index = Tabs.IndexOf(button);
		if (index >= 0 && index != ActiveTabIndex)
		{
			SetActiveTab(index);
		}
	}

	public void SetActiveTab(int index)
	{
		if (index < 0 || index >= Tabs.Count)
		{
			return;
		}
		bool changed = index != ActiveTabIndex;
		if (changed && ActiveTab != null)
		{
			// The tab left is clickable again (its owner may have disabled it while it was active).
			ActiveTab.Enabled = true;
		}
		ActiveTabIndex = index;
		for (int i = 0; i < Tabs.Count; i++)
		{
			if (TabContents[i] != null)
			{
				TabContents[i].SetActive(i == index);
			}
			if (Tabs[i] != null && Tabs[i].Enabled)
			{
				Tabs[i].SetState(i == index ? ButtonSymbol.ButtonState.Pressed : ButtonSymbol.ButtonState.Normal);
			}
		}
		if (changed && TabChanged != null)
		{
			TabChanged(index);
		}
	}

	/// <summary>Spreads the visible tab buttons evenly over the strip width.</summary>
	public void ResizeTabsToFit()
	{
		var visible = Tabs.FindAll(t => t != null && t.gameObject.activeSelf);
		if (visible.Count == 0)
		{
			return;
		}
		float width = StripWidth / visible.Count;
		for (int i = 0; i < visible.Count; i++)
		{
			Transform t = visible[i].transform;
			t.localPosition = new Vector3(-StripWidth * 0.5f + width * (i + 0.5f), t.localPosition.y, t.localPosition.z);
			UIWidget widget = visible[i].GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.width = Mathf.RoundToInt(width);
			}
		}
	}
}
