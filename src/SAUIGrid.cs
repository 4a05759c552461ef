using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A UIGrid that builds its cells from data: one prefab instance per item, laid out at once.</summary>
public class SAUIGrid : UIGrid
{
	/// <summary>
	/// Replaces the grid's cells with one instance of prefab per item, calls setup on each and
	/// lists them in instances (cleared first) when given.
	/// </summary>
	public void Populate<TCell, TData>(TCell prefab, IEnumerable<TData> data, Action<TCell, TData> setup, List<TCell> instances = null) where TCell : Component
	{
		if (instances != null)
		{
			instances.Clear();
		}
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			GameObject old = transform.GetChild(i).gameObject;
			old.transform.parent = null;
			Destroy(old);
		}
		foreach (TData item in data)
		{
			TCell cell = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<TCell>();
			if (setup != null)
			{
				setup(cell, item);
			}
			if (instances != null)
			{
				instances.Add(cell);
			}
		}
		Reposition();
	}
}
