using System.Text;

/// <summary>Character clean-up for text that goes to JSON, logs or the chat input.</summary>
public static class CharUtils
{
    /// <summary>Replaces every surrogate pair (and any lone surrogate) with the given text.</summary>
    public static string RemoveSurrogatePairs(string text, string replacement)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        var sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (char.IsSurrogate(c))
            {
                if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    i++;
                }
                sb.Append(replacement);
            }
            else
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>Drops characters outside the basic plane (emoji and other surrogate pairs).</summary>
    public static string RemoveUtf16(string text)
    {
        return RemoveSurrogatePairs(text, string.Empty);
    }
}
