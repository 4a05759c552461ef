/*
 * Lists the help categories the current player may see, ordered by their order value. When no
 * categories or no dialog prefab are configured, it falls back to the mail composer.
 */
using System.Linq;
using UnityEngine;

using com.torvinex.wolf.config;

public class ContactUsDialog : BaseDialog {

    [SerializeField]
    ContactUsItem itemPrefab;

    [SerializeField]
    SAPooledUITable table;

    protected override void Start()
    {
        base.Start();

        if (table && itemPrefab)
        {
            var list = Config.Shared.faqCategories.ToList();

            bool isSpender = Session.Instance.Profile.Stats.GetStat("iap-spend") > 0;
            var regDate = DateUtils.ToDateTimeMs(DeviceSettings.RegistrationTimestamp);
            bool isNewbie = (ServerTime.Now - regDate).TotalDays < 7;
            // Players who registered under seven days ago, or who have any in-app spend, get the
            // NEWBIE_AND_SPENDERS flag; everyone else gets the SPENDERS flag.
            uint visibilityFlag = (uint)(isNewbie || isSpender ? FaqCategoryVisibilityFlags.NEWBIE_AND_SPENDERS : FaqCategoryVisibilityFlags.SPENDERS);
            Logger.Debug("Contact us dialog: isSpender=" + isSpender + " isNewbie=" + isNewbie + " visibilityFlag=" + visibilityFlag);
            
            // Remove categories not visible to this player
            list.RemoveAll((cat) => cat.visibility != 0 && ((cat.visibility & visibilityFlag) == 0));
            // Remove categories that still would appear but are totally blank
            list.RemoveAll((cat) => string.IsNullOrEmpty(cat.body) && string.IsNullOrEmpty(cat.buttonURL.Resolve(null)));

            // Categories with visibility 0 are kept for every player, and others only when they
            // share a bit with the flag. Categories with neither a body nor a resolved button URL
            // are dropped too. Sorting is ascending by order.
            list.Sort( (a,b) => a.order - b.order);
            table.Populate<ContactUsItem, FaqCategory>(itemPrefab, list);
        }
    }

    static public void Show()
    {
        if (Config.Shared.faqCategories.Length > 0 && Config.Shared.uiConfig.faqCategoriesDialog != null)
        {
            Object prefab = ResourceLoader.Instance.Load(Config.Shared.uiConfig.faqCategoriesDialog, false);
            RootUI.AddDialogPrefab(prefab);
        }
        else
        {
            // If there are no Faq items jump straight to contact
            ContactUsCommand.StartSendTask();
        }

    }

}
