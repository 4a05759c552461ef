/*
 * Builds a row of page-indicator sprites and highlights one. SetNumIcons rebuilds the icons under
 * the grid, or under this object when no grid is set, and then resets the highlight to the first
 * page.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Row of page dots: one icon per page, the current page's icon highlighted.</summary>
public class PaginationIconHolder : MonoBehaviour
{
	public UISprite IconPrefab;
	public UIGrid Grid;
	public string ActiveSprite = "Pagination_Active";
	public string InactiveSprite = "Pagination_Inactive";

	private readonly List<UISprite> icons = new List<UISprite>();

	public void SetNumIcons(int count)
	{
		GameObject parent = Grid != null ? Grid.gameObject : gameObject;
		// The int array only carries the page count; all of its values are zero.
		ContentFiller.ContentFill(parent, IconPrefab, icons, new int[count], null);
		SetActiveIcon(0);
	}

	public void SetActiveIcon(int index)
	{
		// An index outside 0..Count-1 leaves every icon inactive.
		for (int i = 0; i < icons.Count; i++)
		{
			icons[i].spriteName = i == index ? ActiveSprite : InactiveSprite;
		}
	}
}
