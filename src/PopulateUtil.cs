/// <summary>Null-safe filling of UI labels.</summary>
public static class PopulateUtil
{
    /// <summary>Sets the label's text when the label exists.</summary>
    public static void Populate(this UILabel label, string text)
    {
        if (label)
        {
            label.text = text ?? string.Empty;
        }
    }

    /// <summary>Sets the label's text from getText, which is only called when the label exists.</summary>
    public static void Populate(UILabel label, System.Func<string> getText)
    {
        if (label)
        {
            label.text = getText() ?? string.Empty;
        }
    }

    /// <summary>Sets the text and shows the label only while there is text to show.</summary>
    public static void Activate(UILabel label, string text)
    {
        if (label)
        {
            bool hasText = !string.IsNullOrEmpty(text);
            label.text = hasText ? text : string.Empty;
            label.gameObject.SetActive(hasText);
        }
    }
}
