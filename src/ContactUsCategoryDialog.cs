/*
 * Presents one help category and routes the player to the best contact path for it. Show picks the
 * path: the mail composer when there is no category, or a linked news story shown as an alert. A
 * body with no usable translation goes to StartContact, and otherwise this dialog opens with the
 * category stored on it. Start fills the title, body and button from that category, and clicks on
 * links in the body open their URL.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using com.torvinex.wolf.config;
using com.torvinex.wolf.newsconfig;

public class ContactUsCategoryDialog : BaseDialog {

    FaqCategory category;

    new UILabel titleLbl;
    [SerializeField]
    UILabel bodyLbl;

    [SerializeField]
    ButtonSymbol button;

    protected override void Start()
    {
        base.Start();

        if (category != null)
        {
            if (Dialog)
                Dialog.Title = category.title.Tran();
            bodyLbl.Populate(category.body.Tran());
        }

        if (button)
        {
            button.OnClick += HandleContactClicked;
            // The button keeps its prefab text unless the category has a non-empty button text key
            // that has a translation.
            if (category != null && !string.IsNullOrEmpty(category.buttonText) && category.buttonText.HasTran(false))
            {
                button.SetText(category.buttonText.Tran(), 0);
            }
        }

        if (bodyLbl)
        {
            UIEventListener.Get(bodyLbl.gameObject).onClick = OnLabelClick;
        }
    }

    void OnLabelClick(GameObject go)
    {
        if (bodyLbl)
        {
            // Finds the link under the last touch or click point in world space; a click on plain
            // text yields no URL and does nothing.
            var url = bodyLbl.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
    }

    void HandleContactClicked(ButtonSymbol obj)
    {
        ContactUsCommand.StartContact(category);
    }

    static public void Show(FaqCategory category)
    {
        if (category == null)
        {
            ContactUsCommand.StartSendTask();
            return;
        }

        // If has news story try and show it
        if (!string.IsNullOrEmpty(category.newsFeedId))
        {
            NewsFeedStory nf = Config.NewsConfig.GetStoryById(category.newsFeedId);
            if (nf != null)
            {
                Session.Instance.StartCoroutine(LoadNewsTask(nf));
                return;
            }
        }

        // If it is local show the prefab page
        if (category.body.HasTran(false) == false || string.IsNullOrEmpty(category.body.TranWithoutDebug()) || category.body.TranWithoutDebug() == category.body || Config.Shared.uiConfig.faqCategoryDialog == null)
        {
            // Reached when the body has no translation, translates to empty or back to its own
            // key, or no dialog prefab is configured. The category's button URL or the mail
            // composer is used instead.
            ContactUsCommand.StartContact(category);
            return;
        }

        Object prefab = ResourceLoader.Instance.Load(Config.Shared.uiConfig.faqCategoryDialog, false);
        if(prefab)
        {
            // Start runs after this call returns, so the category assigned just below is already
            // set when Start reads it.
            var dialog = RootUI.AddDialogPrefab<ContactUsCategoryDialog>(prefab);
            if (dialog)
                dialog.category = category;  
        }else{
            // Something went wrong, send them straight to the mail composer?
            ContactUsCommand.StartSendTask(category.id); 
        }
    }

    static IEnumerator LoadNewsTask(NewsFeedStory story)
    {
        Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);
        //Load the Articles
       foreach (var yi in NewsFeed.Prepare())
       {
           yield return yi;
       }
       Session.Instance.StartCoroutine(NewsFeed.ShowAlertTask(story));
       transition.Release();
       yield break;
    }


}
