/*
 * Shows one shop category button that opens the category's item list as a sub-dialog of the shop
 * and shows a Rooster count for the category. CalcRoosterNumber returns 0 until Setup has stored
 * the category.
 */
using UnityEngine;
using com.torvinex.wolf.config;

public class ShopDialogCategory : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		if (this.Highlight == null)
		{
			this.Highlight = GetComponentInChildren<ActionHighlightUi>();
		}

        // The time-limited bundle button starts hidden; SetupTimeLimitedBundle can only show it,
        // never hide it again.
        timeLimitedBundle.SetActiveIfExists(false);
	}
	
	public void Setup(BaseDialog container, ShopCategory category)
	{
		this.Portrait.SetTemplate(category);
        this.Portrait.Button.ResetOnClick(delegate(ButtonSymbol symbol) {
			// The sub-dialog receives container, the shop dialog, as its parent.
			ShopCategoryDialog dlg = container.OpenSubDialog<ShopCategoryDialog>(this.CategoryDialogPrefab);
			dlg.Setup(container, category);
		});
			
		if (this.Highlight != null)
		{
			this.Highlight.SetHighlightKey(category.id);
		}

        // Stored before the Rooster formula is attached, so the formula can read it.
        this.category = category;
        this.SetUpRooster();
		this.SetupTimeLimitedBundle();
	}
	
	private void SetupTimeLimitedBundle()
	{
		if (category.appendTimeLimitedBundles)
		{
			timeLimitedBundle.SetActiveIfExists(true);
		}
	}

    private void SetUpRooster()
    {
        if( this.Rooster != null)
        {
            Rooster.SetRoosterFormula(CalcRoosterNumber);
        }
    }

	private int CalcRoosterNumber()
	{
		if (category == null)
		{
			return 0;
		}

		return ConfigUtils.GetRoosterCountForShopCategory(category);
	}

	public PortraitPanelSymbol Portrait;
	public GameObject CategoryDialogPrefab;
	[SerializeField]
	private TimeLimitedBundleButton timeLimitedBundle;
	
	public ActionHighlightUi Highlight;
    public RoosterSymbol Rooster;
	com.torvinex.wolf.config.ShopCategory category;
}
