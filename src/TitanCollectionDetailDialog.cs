/*
 * Shows every configured titan not tagged "hidden", grouped by element in a sectioned, pooled
 * table, with the requested element's group first. Show adds the dialog and calls SetTitans, which
 * stores the player's titans and runs Populate. Populate groups and sorts the templates, then
 * hands the column lists to the table, which calls SectionHandler and RowHandler back. RowHandler
 * can place a one-time highlight effect. Clicking a portrait opens the single-titan dialog over
 * all grouped titans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using UnityEngine;
using SA.Foundation.Events;

public class TitanCollectionDetailDialog : BaseDialog
{
	public SAPooledUITable Table;
	public TitanCollectionColumn ColumnPrefab;
	public GameObject SpacerPrefab;
	public TitanCollectionSingleTitanDialog singleTitanPrefab;

	public GameObject TitanHighlightVFX;

	/// <summary>
	/// Maps an element's int value to a List&lt;TitanTemplate&gt; stored as object, so every read
	/// casts it back; filled by Populate and reused by TitanClicked.
	/// </summary>
	private Dictionary<int, object> titansByElement;
	private TitanElementType firstElement;
	private PlayerTitans titans;

	/// <summary>
	/// Cleared by RowHandler once the effect is placed, so no later row gets another effect, even a
	/// rebuilt one.
	/// </summary>
	private TitanTemplate titanToHighlight;

	void Awake()
	{
	}
	
	
	private void SetTitans( PlayerTitans titans, TitanElementType element, TitanTemplate titanToHighlight )
	{
		firstElement = element;
		this.titanToHighlight = titanToHighlight;
		this.titans = titans;
		
		Populate();
	}
	
	private void Populate()
	{
		List<TitanTemplate> allTitans = Config.Shared.titans.ToList().FindAll( t => !t.tags.Contains("hidden")  );
		titansByElement = new Dictionary<int, object>();
		foreach (TitanTemplate t in allTitans)
		{
			var elementValue = (int) t.elementType;
			
			if ( titansByElement.ContainsKey(elementValue) == false )
			{
				titansByElement[elementValue] = new List<TitanTemplate>();
			}
			
			((List<TitanTemplate>)titansByElement[elementValue]).Add( t );
		}
		
		foreach (int key in titansByElement.Keys)
		{
			var titanTemplates = (List<TitanTemplate>) titansByElement[key];
			titanTemplates.Sort( (x,y) => SortTitans(x,y) );
		}

		var columns = new List<List<TitanColumnDetail>>();
		
		// The requested element's group becomes the first section; if no titan has that element,
		// sections simply follow the dictionary's key order.
		var firstElementInt = (int)firstElement;
		
		if ( titansByElement.ContainsKey(firstElementInt) )
		{
			columns.Add( GetColumns( (List<TitanTemplate>) titansByElement[firstElementInt], firstElement ) );
		}
		
		foreach (var val in titansByElement.Keys)
		{
			if ( val == firstElementInt )
			{
				continue;
			}
			
			columns.Add( GetColumns( (List<TitanTemplate>) titansByElement[val], (TitanElementType) val ) );
		}
		
		if ( Table != null )
		{
			Table.PopulateSections( columns, SectionHandler, RowHandler );
		}
	}

	
	private GameObject RowHandler(SAPooledUITable table, TitanColumnDetail item, int sectionindex, int rowindex)
	{
		var col = table.GetPooledInstance<TitanCollectionColumn>(ColumnPrefab);
		col.SetUp( item, titans );
		
		col.SetTitanClick( TitanClicked );
		
		//Do the highlight effect if this is the titanToHighlight
		if (titanToHighlight != null && TitanHighlightVFX != null )
		{
			PortraitPanelSymbol panelToShowVfx = null;
			if ( col.BottomPortraitPanelSymbol != null && col.BottomPortraitPanelSymbol.TitanTemplate == titanToHighlight )
			{
				panelToShowVfx = col.BottomPortraitPanelSymbol;
			}
			else if ( col.TopPortraitPanelSymbol != null && col.TopPortraitPanelSymbol.TitanTemplate == titanToHighlight )
			{
				panelToShowVfx = col.TopPortraitPanelSymbol;
			}
			
			if ( panelToShowVfx != null )
			{
				GameObject done = Instantiate(TitanHighlightVFX, panelToShowVfx.transform.position, Quaternion.identity) as GameObject;
				done.transform.parent = panelToShowVfx.transform;
				// Reset after reparenting, because assigning transform.parent keeps the world
				// scale; this makes the effect take the portrait's scale.
				done.transform.localScale = Vector3.one;
				
				titanToHighlight = null;
			}
		}
		return col.gameObject;
	}

	private GameObject SectionHandler( SAPooledUITable table, int sectionindex )
	{
		// Section 0 gets a new empty object as its header, so no spacer comes before the first
		// group; each later section starts with a pooled spacer.
		if ( sectionindex != 0 )
		{
			var pooledInstance = table.GetPooledInstance(SpacerPrefab);
			return pooledInstance.gameObject;
		}
		else
		{
			return new GameObject("StartOfTable");
		}
	}
	private List<TitanColumnDetail> GetColumns( List<TitanTemplate> titanTemplates, TitanElementType element )
	{
		List<TitanColumnDetail> columns = new List<TitanColumnDetail>();
		
		if ( titanTemplates != null )
		{
			// Each column holds up to two portraits: the first half of the sorted list, rounded
			// up, runs along the top and the rest along the bottom. For 5 titans maxCount is 3,
			// the tops are indices 0,1,2 and the bottoms are 3,4, so the last column's bottom is
			// empty; an empty list yields no columns.
			var maxCount = (titanTemplates.Count + 1) / 2;
			for( int i = 0; i < maxCount; i++ )
			{
				TitanColumnDetail col = new TitanColumnDetail();

				// The first column carries the element's category label and the last carries owned
				// / total; with a single column, both go on it.
				if ( i == 0 )
				{
					col.leftText = Lang.Tran(element + "Category");
				}
				if ( i == maxCount - 1 )
				{
					int numTitans = titans.GetNumTitans(element);
					col.rightText = Lang.Tran( "TitanTypeCount", new Dictionary<string, string> { {"amount", ""+numTitans}, {"total", ""+titanTemplates.Count} }, "[amount] / [total]" );
				}
			
				if ( i < titanTemplates.Count )
				{
					col.topTemplate = titanTemplates[i];
				}
				if ( i + maxCount < titanTemplates.Count )
				{
					col.bottomTemplate = titanTemplates[i + maxCount];
				}
				
				columns.Add( col );
			}
		}
		
		return columns;
	}
	
	private int SortTitans( TitanTemplate x, TitanTemplate y )
	{
		int levelA = titans.GetTitanLevel( x );
		int levelB = titans.GetTitanLevel( y );
		
		// Titans with a positive level sort by level, highest first: levels 4 and 2 give 2 - 4 =
		// -2, which puts the level-4 titan earlier. When both levels are zero, the one whose
		// rarity has the lower maxTitanLevelRange.min comes first.
		if ( levelA + levelB > 0 && levelA > 0 || levelB > 0 )
		{
			return levelB - levelA;
		}
		else
		{
			var rarityA = TitanUtils.GetRarity( x );
			var rarityB = TitanUtils.GetRarity( y );
			
			return  rarityA.maxTitanLevelRange.min -  rarityB.maxTitanLevelRange.min;
		}
	}

	protected override string GetTrackingAppFunnelPage ()
	{
		return "titan_collection_grid";
	}

	/// <summary>
	/// Returns null and shows nothing when prefab is null; otherwise SetTitans runs at once and
	/// fills the table.
	/// </summary>
	public static TitanCollectionDetailDialog Show(TitanCollectionDetailDialog prefab, PlayerTitans titans, TitanElementType element, TitanTemplate titanToHighlight = null)
	{
		if ( prefab != null )
		{
			var dialog = RootUI.AddDialogPrefab<TitanCollectionDetailDialog>(prefab);
			dialog.SetTitans(titans, element, titanToHighlight);

            return dialog;
        }

		return null;
	}
	
	private void TitanClicked( TitanTemplate titan )
	{
		if (singleTitanPrefab != null)
		{
			GameObject go = RootUI.AddDialogPrefab(singleTitanPrefab);
			TitanCollectionSingleTitanDialog dialog = go.GetComponent<TitanCollectionSingleTitanDialog>();
			
			// Concatenated in the dictionary's own enumeration order, which need not put the
			// chosen element first as the table does; the single-titan dialog pages through this
			// list.
			var allTitans = new List<TitanTemplate>();
			foreach (var i in titansByElement.Values)
			{
				allTitans.AddRange((List<TitanTemplate>)i);
			}

			dialog.SetUp(titan, titans, true, allTitans);
		}
	}
}
