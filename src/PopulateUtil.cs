/// <summary>Null-safe filling of UI labels.</summary>
public static class PopulateUtil
{
    /// <summary>Sets the label's text when the label exists.</summary>
    public static void Populate(UILabel label, string text)
    {
        if (label)
        {
            label.text = text ?? string.Empty;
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
