using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps a parent's list of UI cells in step with data, reusing the cells it already made.</summary>
public static class ContentFiller
{
	public static void ContentFill<TUI, TData>(Component parent, TUI prefab, List<TUI> uis, IEnumerable<TData> data, Action<TUI, TData> setup) where TUI : Component
	{
		ContentFill(parent.gameObject, prefab, uis, data, setup);
	}

	/// <summary>
	/// Makes uis match data: existing cells are reused in order, missing ones instantiated from
	/// prefab under parent, surplus ones destroyed; setup fills each cell. A grid on parent is
	/// repositioned.
	/// </summary>
	public static void ContentFill<TUI, TData>(GameObject parent, TUI prefab, List<TUI> uis, IEnumerable<TData> data, Action<TUI, TData> setup) where TUI : Component
	{
		int index = 0;
		foreach (TData item in data)
		{
			TUI ui;
			if (index < uis.Count && uis[index] != null)
			{
				ui = uis[index];
			}
			else
			{
				ui = NGUITools.AddChild(parent, prefab.gameObject).GetComponent<TUI>();
				if (index < uis.Count)
				{
					uis[index] = ui;
				}
				else
				{
					uis.Add(ui);
				}
			}
			ui.gameObject.SetActive(true);
			if (setup != null)
			{
				setup(ui, item);
			}
			index++;
		}
		for (int i = uis.Count - 1; i >= index; i--)
		{
			if (uis[i] != null)
			{
				uis[i].transform.parent = null;
				UnityEngine.Object.Destroy(uis[i].gameObject);
			}
			uis.RemoveAt(i);
		}
		UIGrid grid = parent.GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.repositionNow = true;
		}
	}
}
