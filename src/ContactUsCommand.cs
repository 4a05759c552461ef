/*
 * Sends the player to support, either through a category's configured web link or by composing a
 * feedback email. Both paths fill placeholders from GetReplacementsDict, which collects profile,
 * device and version values. The mail path runs as a coroutine on the Session object because this
 * class is not a MonoBehaviour, and a new instance is made for each send.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using com.torvinex.wolf.config;

public class ContactUsCommand : object {
    static string FallbackSubject = "Feedback - [country] - {[clide]} [name] - [feedbackId]";
    const string LogstashMessage = "User submitted feedback [feedbackId]";

    public static void StartContact(FaqCategory category)
    {
        if (category != null)
        {
            // A category with a non-empty button URL opens that URL with its placeholders
            // replaced. The category id is supplied under both the categoryId and category keys.
            var URL = ConfigUtils.Resolve(category.buttonURL, null);
            if (!string.IsNullOrEmpty(URL))
            {
                Dictionary<string, string> replacements = GetReplacementsDict();
                replacements["categoryId"] = category.id;
                replacements["category"] = category.id;

                Application.OpenURL(URL.ReplaceString(replacements));
                return;
            }
        }

        StartSendTask(category != null ? category.id : null);

    }

    public static void StartSendTask(string categoryId = null)
    {
        ContactUsCommand newTask = new ContactUsCommand();
        Session.Instance.StartCoroutine(newTask.SendFeedbackTask(categoryId));
    }

    IEnumerator SendFeedbackTask(string categoryId)
    {
        long timeNow = System.DateTime.UtcNow.Ticks;
        // The UTC tick count at send time serves as the feedback id, so the mail subject can be
        // matched with the log entry sent below.
        string feedbackId = timeNow.ToString();

        Dictionary<string, string> dict = GetReplacementsDict();
        dict["feedbackId"] = feedbackId;
        dict["categoryId"] = categoryId;
        dict["category"] = categoryId;

        string to = Config.Shared.globals.feedbackEmail.Resolve("support@feedback.example");
        string subject = Config.Shared.globals.feedbackSubject.Resolve(FallbackSubject).ReplaceString (dict);
        string body = Config.Shared.globals.feedbackBody.Resolve(string.Empty).ReplaceString (dict);

        string logMessage = LogstashMessage.ReplaceString(dict);
        LogstashLogger.Instance.SendMessageWithJBLog(logMessage, new Dictionary<string, string> {
            {"errorCode", ((int)LogstashErrorCode.CONTACT_US_POKED).ToString()},
            {"feedbackId", feedbackId}
            });

        // Holds the quick-load transition for one second before the mail client is opened.
        Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);
        yield return new WaitForSeconds(1.0f);
        transition.Release();

        Application.OpenURL("mailto:" + to + "?" + URLPart("subject=", subject) + URLPart("&body=", body));
        yield break;
    }

    public static Dictionary<string, string> GetReplacementsDict(){
        // With no session, every profile-derived entry is an empty string, and so are the alliance
        // entries when the player has no alliance membership.
        UserProfile profile = Session.Exists ? Session.Instance.Profile : null;

        string os = Analytics.GetOS();
        Dictionary<string, string> dict = new Dictionary<string, string>
        {
              {"uniqueName", profile != null ? profile.UniqueName : string.Empty},
             {"name", profile != null ? profile.Name : string.Empty},
              {"clide", profile != null ? profile.Clide : string.Empty},
              {"kingdom", (profile != null && profile.AllianceMembership != null) ? profile.Alliance.Name : string.Empty},
              {"uniqueKingdom", (profile != null && profile.AllianceMembership != null) ? profile.Alliance.UniqueName : string.Empty},
              {"kingdomId", (profile != null && profile.AllianceMembership != null) ? profile.Alliance.Id : string.Empty},
              {"stronghold", (profile != null) && profile.EntitiesOwner != null ? profile.EntitiesOwner.CastleLevel.ToString() : string.Empty},
              {"country", LocaleKeyMap.GetSystemIso6391Key("en")},
              {"lang", DeviceSettings.Language},
              {"version", WolfVersion.FULL_VERSION},
              {"os", os},
              {"device", WolfDevice.Model},
              {"lastError", LogstashLogger.LastErrorCode.ToString()}
        };
        return dict;
    }

    string URLPart(string prefix, string body)
    {
        // An empty value drops the whole part, prefix included, so no empty subject or body field
        // is added.
        if (string.IsNullOrEmpty(body))
        {
            return string.Empty;
        }
        return prefix + WWW.EscapeURL(body).Replace("+", "%20");
    }

}
