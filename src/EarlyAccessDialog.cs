/*
 * Shows one shared dialog that asks for an early access code. It checks the code's last character
 * against a checksum of the others and saves a valid code to DeviceSettings.EarlyAccessCode before
 * closing. The static constructor builds the 36-symbol alphabet the checksum uses. GetCode runs a
 * coroutine that opens the dialog and waits until it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fabric;

public class EarlyAccessDialog : BaseDialog
{
    private static EarlyAccessDialog instance;
    private static bool showHelpMessage = false;

    public UILabel invalidMessage;
    public UIInput input;
    private static string characters = string.Empty;
    private static Dictionary<char, int> characterIndices = new Dictionary<char, int>();

    /// <summary>
    /// Letters A–Z take indices 0–25 and digits 0–9 take 26–35. Lowercase is absent, which is why
    /// input is uppercased before checking.
    /// </summary>
    static EarlyAccessDialog()
    {
        int index = 0;

        characters = string.Empty;
        characterIndices.Clear();

        for (char c = 'A'; c <= 'Z'; c++)
        {
            characters += c;
            characterIndices[c] = index++;
        }

        for (char c = '0'; c <= '9'; c++)
        {
            characters += c;
            characterIndices[c] = index++;
        }
    }

    public static EarlyAccessDialog Show()
    {
        Transition.Show(TransitionType.Default);

		Analytics.TrackEvent("accesscode.view");

        // Reuses the existing instance. The asset comes from live config, falling back to the
        // baked config when that entry is null.
        if (!instance)
        {
            var asset = Config.Shared.uiDialogMigration.EnterAccessCodeDialog ?? Config.SharedBaked.uiDialogMigration.EnterAccessCodeDialog;

            var resource = ResourceLoader.Instance.Load(asset);
            instance = RootUI.AddPrefab<EarlyAccessDialog>(resource as GameObject);
        }

        return instance;
    }

	protected override void Start ()
	{
        base.Start();
        input.value = DeviceSettings.EarlyAccessCode;
		invalidMessage.gameObject.SetActive (showHelpMessage);
	}

	/// <summary>
	/// Kept static so that a dialog created later starts with the same visibility in Start.
	/// </summary>
	public static void SetHelpMessage(bool show)
	{
		showHelpMessage = show;

        if (instance)
        {
			instance.invalidMessage.gameObject.SetActive(show);
        }
    }

	public void StartClicked()
	{
		Analytics.TrackEvent ("accesscode.attempt");
        string code = input.value.ToUpper();

        // Empty input does nothing. The length check rejects "A", which would otherwise pass
        // because an empty prefix sums to 0, the index of 'A'.
        if (code.Length > 0)
        {
			if (code.Length > 1 && ValidateChecksum(code))
			{
				DeviceSettings.EarlyAccessCode = code;
				SetHelpMessage(false);
				Close();
			}
			else
			{
				SetHelpMessage(true);
			}
        }
    }

	public void HelpClicked()
	{
		Application.OpenURL("mailto:alphafeedback@studio.example?subject=Help%20with%20access%20code");
    }

    /// <summary>
    /// Sums the alphabet indices of every character but the last, mod 36, and requires the last
    /// character to be the symbol at that index. Example: "AB" sums to 0+1=1, which is 'B', so
    /// "ABB" passes. A prefix character outside A–Z and 0–9 fails.
    /// </summary>
    public bool ValidateChecksum(string code)
    {
        int chk = 0;
        char c;
        int charIndex;
        string substr = code.Substring(0, code.Length - 1);
        for (int i = 0; i < substr.Length; i++)
        {
            c = substr[i];
            if (!characterIndices.TryGetValue(c, out charIndex))
            {
                return false;
            }
            chk = (chk + charIndex)%characterIndices.Count;
        }

        return characters[chk] == code[code.Length - 1];
    }

	/// <summary>
	/// Overridden to do nothing.
	/// </summary>
	public override void CloseFromBackground()
	{

	}

    public static Coroutine GetCode()
    {
        return App.Instance.StartCoroutine(GetCodeTask());
    }

    /// <summary>
    /// Polls once per frame until the dialog reports IsClosed.
    /// </summary>
    public static IEnumerator GetCodeTask()
    {
        EarlyAccessDialog dialog = Show();
        while(!dialog.IsClosed)
        {
            yield return null;
        }
    }
}
