using UnityEngine;

// -----------------------------------------------

/// <summary>
/// Physical label control.
/// </summary>
public class LabelSymbol : MonoBehaviour, Symbolic
{
	public string[]     TranslationKeys;
	public UILabel[]    InternalLabels;
	public GameObject[] InternalBackgrounds;
	public bool[]       locValidationExempts;
	
	/// <summary>
	/// Tried to do an inspector multiselect here to cut down on verbosity but wasn't possible.
	/// Perhaps it's something we would do in an editor java script.
	/// </summary>
	[SymbolInternal]
	public bool[] upperCase;
	
	/// <summary>
	/// Translations are applied on Awake, before other Start calls can set text.
	/// </summary>
	public void Awake ()
	{
		ApplyTranslations();
	}
	
	private void ApplyTranslations ()
	{
		if (TranslationKeys != null && InternalLabels != null)
		{
			// Only indices present in both arrays are translated.
			int min = Mathf.Min(TranslationKeys.Length, InternalLabels.Length);
			for (int i = 0; i < min; ++i)
			{
				UILabel label = InternalLabels[i];
				if (label != null)
				{
					// locValidationExempts and upperCase must not be null, but they may be shorter
					// than the labels, in which case the extra labels take the default.
					if (locValidationExempts.Length > i && locValidationExempts[i])
					{
						label.localisationExempt = true;
					}

					string key = TranslationKeys[i];
					if (!string.IsNullOrEmpty(key))
					{
						// Unlike DialogSymbol, no fallback text is passed, so the label text
						// depends only on the key.
						string text = SALang.Tran(key, null);
						bool precededWithUpperCase = upperCase.Length > i && upperCase[i];
						string processedText = precededWithUpperCase ? text.ToUpper() : text;
					
						label.text = processedText;
						
						//text fields have value and defaultText member variables that also needs to be set
						UIInput input = label.GetComponent<UIInput>();
						if (input != null)
						{
							input.defaultText = processedText;
							input.value = processedText;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Set the text of the label.
	/// </summary>
	public void SetText (string text, int index = 0)
	{
		// Indices out of range are ignored. InternalBackgrounds must not be null once the index is
		// in range.
		if (InternalLabels != null && InternalLabels.Length > index)
		{
			UILabel label = InternalLabels[index];
			if (label != null)
			{
				bool precededWithUpperCase = upperCase.Length > index && upperCase[index];
				label.text = precededWithUpperCase ? text.ToUpper() : text;
			}
			
			if (InternalBackgrounds.Length > index)
			{
				GameObject background = InternalBackgrounds[index];

				if (background)
				{
					// A background is shown only while its label has text.
					background.SetActive(!string.IsNullOrEmpty(text));
				}
			}
		}
	}

	public void SetText2 (string text)
	{
		SetText(text, 1);
	}

	public void SetText3 (string text)
	{
		SetText(text, 2);
	}

	public string GetText (int index = 0)
	{
		UILabel label = GetLabel(index);
		return label ? label.text : null;
	}
	
	/// <summary>
	/// Get a reference to the actual label.
	/// </summary>
	public UILabel GetLabel (int index = 0)
	{
		// A negative index is not guarded against.
		return InternalLabels != null && index < InternalLabels.Length ? InternalLabels[index] : null;
	}
}
