/*
 * Opens a scrolling table with one row for every level a titan can reach under its current rarity
 * cap. The dialog is titled with the titan and the enhance material that matches its element. Rows
 * are built from level numbers, and the table then scrolls to the player's current level.
 */
using System.Collections.Generic;
using UnityEngine;
using OldWolf;
using com.torvinex.wolf.config;

public class TitanLevelsDialog : BaseDialog
{
	[SerializeField] private SAPooledUITable table;
	[SerializeField] private TitanLevelsItem itemPrefab;

	public static void Show(string titanId)
	{
		GameObject go = (GameObject)ResourceLoader.Instance.Load(Config.UIConfig.titanLevelsDialog);

		if (go != null)
		{
			TitanLevelsDialog dialog = RootUI.AddDialogPrefab<TitanLevelsDialog>(go);
			dialog.Setup(titanId);
		}
	}

	private void Setup(string titanId)
	{
		TitanTemplate titanTemplate = Config.Shared.GetTitanById(titanId);

		// Takes the first enhance material whose element matches the titan's; with none, the name
		// falls back to the "primus" key.
		EnhanceMaterialTemplate mat = null;
		foreach (EnhanceMaterialTemplate enhanceMaterial in Config.Shared.enhanceMaterials)
		{
			if (enhanceMaterial.materialElement == titanTemplate.elementType)
			{
				mat = enhanceMaterial;
				break;
			}
		}
		string matName = mat == null ? Lang.Tran("primus") : Lang.Tran(mat.name);

		Dictionary<string, string> keyVal = new Dictionary<string, string>()
		{
			{"titan", Lang.Tran(titanTemplate.name)},
			{"material", matName}
		};

		Dialog.Title = Lang.Tran("titan-levels-title", keyVal);
		Dialog.Desc = Lang.Tran("titan-levels-desc", keyVal);

		
		Rarity rarity = TitanUtils.GetRarity(titanTemplate);
		int maxLevel = rarity.maxTitanLevelRange.max;
		
		List<int> items = new List<int>();
		// Rows cover levels 2 through maxLevel inclusive: a max of 5 gives 2, 3, 4 and 5, and a
		// max below 2 gives no rows.
		for(int j = 2 ; j < maxLevel+1 ; j++)
		{
			items.Add(j);
		}
		
		table.Populate(itemPrefab, items, (panel, level) => {
			panel.Setup(titanTemplate, level);
		});

		UserProfile up = Session.Instance.Profile;
		PlayerTitans titans = up.Titans;
		int titanLevel = titans.GetTitanLevel(titanTemplate.id);
		
		table.Refresh(true);
		// A row's index is its level minus 2, so level 4 scrolls to index 2, and levels below 2
		// clamp to the first row.
		table.ScrollToIndex(Mathf.Max(titanLevel-2, 0), 12.0f);
	}
	
}
