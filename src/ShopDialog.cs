/*
 * Opens the shop's category list, or a single category's item list directly. Both paths use one
 * prefab that is loaded on first use and kept in a static field. Show fills the grid with one
 * ShopDialogCategory per configured category and pushes an in-shop context that is removed when
 * the dialog closes. ShowCategory uses the category prefab's CategoryDialogPrefab to open a
 * ShopCategoryDialog without the list.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class ShopDialog : BaseDialog
{
    public static ShopDialog Show()
    {
        // The shared config's asset is preferred, and the baked config is the fallback when it is
        // null.
        UnityAsset asset = Config.Shared.uiDialogMigration.ShopDialog ?? Config.SharedBaked.uiDialogMigration.ShopDialog;
        if (!ShopDialog.prefab)
        {
            ShopDialog.prefab = (GameObject)ResourceLoader.Instance.Load(asset,false);
        }
		
		ShopDialog dialog = RootUI.AddDialogPrefab<ShopDialog>(ShopDialog.prefab);
		dialog.Setup(Config.Shared.shopCategories);
		dialog.ApplyContext();
		return dialog;
	}
	
	public static ShopCategoryDialog ShowCategory(com.torvinex.wolf.config.ShopCategory category)
	{
		SABaseDialog currentDialog = RootUI.Instance.GetCurrentDialog();
		// An open ShopCategoryDialog on top is closed before the new one opens.
		if (currentDialog != null && currentDialog is ShopCategoryDialog)
		{
			currentDialog.Close();			
		}
        UnityAsset asset = Config.Shared.uiDialogMigration.ShopDialog ?? Config.SharedBaked.uiDialogMigration.ShopDialog;

        if (!ShopDialog.prefab)
        {
            ShopDialog.prefab = (GameObject)ResourceLoader.Instance.Load(asset,false);
        }
        if (ShopDialog.prefab)
        {
            ShopDialog shopDialog = ShopDialog.prefab.GetComponent<ShopDialog>();
            if (shopDialog && shopDialog.CategoryPrefab)
            {
				ShopCategoryDialog dialog = RootUI.AddDialogPrefab<ShopCategoryDialog>(shopDialog.CategoryPrefab.CategoryDialogPrefab);
				// The category dialog passes itself as the container here, while on the list path
				// the ShopDialog is the container.
				dialog.Setup(dialog,category);
				return dialog;
            }
        }
		// Returns null when the prefab or its category prefab can't be found.
		return null;
	}
	
	protected override string GetTrackingAppFunnelPage()
	{
		return "shop";
	}
	
	protected override void ApplyContext()
	{
		InShopContext shopContext = new InShopContext(Config.GameHandle.Root);
		Session.Instance.Context.PushContext(shopContext);
		
		// Each Show pairs one context push with one removal on close.
		this.Closed += delegate (SABaseDialog obj) {
			Session.Instance.Context.RemoveContext(shopContext);
		};
	}
	
	private void Setup(IEnumerable<ShopCategory> categories)
	{		
		ContentFiller.ContentFill<ShopDialogCategory, ShopCategory>(this.Grid.gameObject, this.CategoryPrefab, this.categoryUis, categories, delegate (ShopDialogCategory ui, ShopCategory category) {
			ui.Setup(this, category);
		});
	}

	public UIGrid Grid;
	public ShopDialogCategory CategoryPrefab;
	
	/// <summary>
	/// Shared by Show and ShowCategory; loaded once and never cleared here.
	/// </summary>
	private static GameObject prefab = null;
	
	private List<ShopDialogCategory> categoryUis = new List<ShopDialogCategory>();
	public override bool IsBlocking {get {return false;}}
}
