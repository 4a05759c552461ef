using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Vertical table of cells made from data. Each Populate call returns the previous cells to a pool
/// per prefab and asks the caller's handler for one cell per item (GetPooledInstance reuses pooled
/// instances); section variants add a header cell before each section's rows. Refresh rebuilds the
/// cells from the same data source, so items added to the source since show up; a flat source that
/// is a collection is watched, and a change in its count refreshes the table at the end of the frame.
/// </summary>
public class SAPooledUITable : MonoBehaviour
{
	public UIScrollView ScrollView;
	/// <summary>Height used for cells that have no widgets to measure.</summary>
	public float CellHeight = 100f;
	public float Padding;
	/// <summary>Keep cells scrolled out of view alive (this table never culls them, so every cell stays).</summary>
	public bool KeepInvisible;

	private readonly Dictionary<GameObject, Stack<GameObject>> pool = new Dictionary<GameObject, Stack<GameObject>>();
	private readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	private readonly List<GameObject> cells = new List<GameObject>();
	/// <summary>Per cell: the flat data index of its row, or -1 for a section header.</summary>
	private readonly List<int> cellRows = new List<int>();
	private readonly List<float> cellTops = new List<float>();
	private Action rebuild;
	private Func<int> sourceCount;
	private int builtCount;
	private float scrollOrigin = float.NaN;

	public int NumberOfCells
	{
		get { return cells.Count; }
	}

	/// <summary>Width of the table's view in UI units (the scroll view's panel, else the nearest panel).</summary>
	public int width
	{
		get
		{
			UIPanel panel = ScrollView != null ? ScrollView.panel : null;
			if (panel == null)
			{
				panel = GetComponentInParent<UIPanel>();
			}
			return panel != null ? Mathf.RoundToInt(panel.width) : 0;
		}
	}

	/// <summary>The live cells (the table keeps every cell, so all of them).</summary>
	public List<GameObject> VisibleCells
	{
		get { return cells.FindAll(c => c != null && c.activeSelf); }
	}

	private void Awake()
	{
		if (ScrollView == null)
		{
			ScrollView = GetComponentInParent<UIScrollView>();
		}
	}

	private void LateUpdate()
	{
		// Rows added to the source (a leaderboard's next page) show without the owner refreshing.
		if (sourceCount != null && sourceCount() != builtCount)
		{
			Refresh(false);
		}
	}

	/// <summary>One cell per item, made by the handler.</summary>
	public void Populate<T>(SATablePopulateCellHandle<T> handler, IEnumerable<T> data)
	{
		ICollection collection = data as ICollection;
		sourceCount = collection == null ? (Func<int>)null : () => collection.Count;
		rebuild = () =>
		{
			int index = 0;
			foreach (T item in Snapshot(data))
			{
				AddCell(handler(this, item, index), index);
				index++;
			}
			builtCount = index;
		};
		Refresh(true);
	}

	/// <summary>One cell per item from a cell prefab; setup fills it, else the cell populates itself (SATablePopulatable).</summary>
	public void Populate<TCell, TData>(TCell prefab, IEnumerable<TData> data, Action<TCell, TData> setup = null) where TCell : Component
	{
		Populate<TData>((table, item, index) =>
		{
			TCell cell = table.GetPooledInstance<TCell>(prefab);
			if (setup != null)
			{
				setup(cell, item);
			}
			else if (cell is SATablePopulatable<TData>)
			{
				((SATablePopulatable<TData>)cell).Populate(item);
			}
			return cell.gameObject;
		}, data);
	}

	/// <summary>A header cell per section followed by the cells of its rows.</summary>
	public void PopulateSections<T>(IEnumerable<IEnumerable<T>> sections, SATablePopulateSectionHandle sectionHandler, SATablePopulateSectionRowHandle<T> rowHandler)
	{
		sourceCount = null;
		rebuild = () =>
		{
			int sectionIndex = 0, flat = 0;
			foreach (IEnumerable<T> section in Snapshot(sections))
			{
				if (sectionHandler != null)
				{
					AddCell(sectionHandler(this, sectionIndex), -1);
				}
				int rowIndex = 0;
				if (section != null)
				{
					foreach (T item in Snapshot(section))
					{
						AddCell(rowHandler(this, item, sectionIndex, rowIndex++), flat++);
					}
				}
				sectionIndex++;
			}
		};
		Refresh(true);
	}

	private static List<T> Snapshot<T>(IEnumerable<T> data)
	{
		return data == null ? new List<T>() : new List<T>(data);
	}

	/// <summary>A cell instance of the prefab: a pooled one when available, else a new child of the table.</summary>
	public GameObject GetPooledInstance(GameObject prefab)
	{
		if (prefab == null)
		{
			return null;
		}
		Stack<GameObject> stack;
		GameObject go = null;
		if (pool.TryGetValue(prefab, out stack))
		{
			while (stack.Count > 0 && go == null)
			{
				go = stack.Pop();
			}
		}
		if (go == null)
		{
			go = NGUITools.AddChild(gameObject, prefab);
			prefabOf[go] = prefab;
		}
		go.SetActive(true);
		return go;
	}

	public GameObject GetPooledInstance(Component prefab)
	{
		return prefab == null ? null : GetPooledInstance(prefab.gameObject);
	}

	public T GetPooledInstance<T>(T prefab) where T : Component
	{
		return prefab == null ? null : GetPooledInstance<T>(prefab.gameObject);
	}

	public T GetPooledInstance<T>(GameObject prefab) where T : Component
	{
		GameObject go = GetPooledInstance(prefab);
		return go == null ? null : (go.GetComponent<T>() ?? go.AddComponent<T>());
	}

	private void AddCell(GameObject cell, int row)
	{
		if (cell != null)
		{
			cells.Add(cell);
			cellRows.Add(row);
		}
	}

	/// <summary>Rebuilds the cells from the last populated data and lays them out; resetPosition scrolls back to the top.</summary>
	public void Refresh(bool resetPosition)
	{
		foreach (GameObject cell in cells)
		{
			if (cell == null)
			{
				continue;
			}
			cell.SetActive(false);
			GameObject prefab;
			if (prefabOf.TryGetValue(cell, out prefab))
			{
				Stack<GameObject> stack;
				if (!pool.TryGetValue(prefab, out stack))
				{
					pool[prefab] = stack = new Stack<GameObject>();
				}
				if (!stack.Contains(cell))
				{
					stack.Push(cell);
				}
			}
		}
		cells.Clear();
		cellRows.Clear();
		if (rebuild != null)
		{
			rebuild();
		}
		Reposition();
		if (resetPosition)
		{
			ScrollTo(0f);
		}
	}

	/// <summary>Stacks the cells top down, each as tall as its widgets.</summary>
	private void Reposition()
	{
		cellTops.Clear();
		float y = 0f;
		foreach (GameObject cell in cells)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cell.transform, false);
			float height = b.size.y > 0f ? b.size.y : CellHeight;
			cellTops.Add(y);
			cell.transform.localPosition = new Vector3(cell.transform.localPosition.x, -y - height * 0.5f, 0f);
			y += height + Padding;
		}
	}

	/// <summary>The cell at an index counting section headers, or null.</summary>
	public GameObject GetCell(int index)
	{
		return index >= 0 && index < cells.Count ? cells[index] : null;
	}

	/// <summary>Cell index (headers included) of the data row at the given flat position, or -1.</summary>
	public int GetCellIndexIncludingSections<T>(int position)
	{
		return cellRows.IndexOf(position);
	}

	/// <summary>The n-th row cell (headers skipped) that is at or below the top of the view.</summary>
	public GameObject GetVisibleCell<T>(int visibleIndex)
	{
		float offset = ScrollOffset;
		for (int i = 0; i < cells.Count; i++)
		{
			float bottom = i + 1 < cellTops.Count ? cellTops[i + 1] : float.MaxValue;
			if (cellRows[i] >= 0 && bottom > offset && visibleIndex-- == 0)
			{
				return cells[i];
			}
		}
		return null;
	}

	/// <summary>Scrolls so the cell at the index is at the top; speed above zero eases there over time.</summary>
	public void ScrollToIndex(int index, float speed)
	{
		if (index < 0 || index >= cellTops.Count)
		{
			return;
		}
		StopAllCoroutines();
		if (speed > 0f && gameObject.activeInHierarchy)
		{
			StartCoroutine(EaseTo(cellTops[index], speed));
		}
		else
		{
			ScrollTo(cellTops[index]);
		}
	}

	private IEnumerator EaseTo(float target, float speed)
	{
		while (Mathf.Abs(ScrollOffset - target) > 0.5f)
		{
			ScrollTo(Mathf.Lerp(ScrollOffset, target, Mathf.Clamp01(speed * Time.deltaTime)));
			yield return null;
		}
		ScrollTo(target);
	}

	/// <summary>How far the content is scrolled down from the top.</summary>
	private float ScrollOffset
	{
		get { return Scroller == null || float.IsNaN(scrollOrigin) ? 0f : Scroller.localPosition.y - scrollOrigin; }
	}

	private Transform Scroller
	{
		get { return ScrollView != null ? ScrollView.transform : null; }
	}

	private void ScrollTo(float offset)
	{
		Transform t = Scroller;
		if (t == null)
		{
			return;
		}
		if (float.IsNaN(scrollOrigin))
		{
			scrollOrigin = t.localPosition.y;
		}
		t.localPosition = new Vector3(t.localPosition.x, scrollOrigin + offset, t.localPosition.z);
	}
}
