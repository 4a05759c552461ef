using System;
using UnityEngine;

/// <summary>
/// Core of every dialog: RootUI keeps it on its stack from the moment it is added until Close.
/// On Start the dialog fades in (TransitionDialogIn) and reports DialogShown; when a dialog above it
/// closes it gets MovedDialogToTop; Close takes it off the stack, raises Closed and destroys it.
/// </summary>
public class SABaseDialog : MonoBehaviour
{
	/// <summary>Raised once as the dialog closes.</summary>
	public event Action<SABaseDialog> Closed;

	private bool isClosed;
	private bool shown;
	private float fadeTime = -1f;
	private UIPanel fadePanel;

	public bool IsClosed
	{
		get { return isClosed; }
	}

	public bool IsShown
	{
		get { return shown; }
	}

	/// <summary>Blocking dialogs hide the HUD and hold back queued world events.</summary>
	public virtual bool IsBlocking
	{
		get { return true; }
	}

	/// <summary>Whether opening and closing play the UI sounds.</summary>
	public virtual bool PlaySounds
	{
		get { return true; }
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void Start()
	{
		TransitionDialogIn();
	}

	protected virtual void Update()
	{
		if (fadeTime >= 0f)
		{
			float duration = RootUI.Exists ? RootUI.Instance.DialogFadeIn : 0f;
			fadeTime += Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(fadeTime / duration) : 1f;
			if (fadePanel)
			{
				fadePanel.alpha = t;
			}
			if (t >= 1f)
			{
				fadeTime = -1f;
				if (!shown)
				{
					shown = true;
					DialogShown();
				}
			}
		}
	}

	/// <summary>Starts the fade in; DialogShown follows once it is done.</summary>
	protected virtual void TransitionDialogIn()
	{
		if (PlaySounds)
		{
			Sound.PostEvent("dialog_open");
		}
		fadePanel = GetComponent<UIPanel>();
		if (fadePanel)
		{
			fadePanel.alpha = 0f;
		}
		fadeTime = 0f;
	}

	/// <summary>Called once the dialog has finished appearing.</summary>
	public virtual void DialogShown()
	{
	}

	/// <summary>Called when the dialog above this one closed and this one is current again.</summary>
	public virtual void MovedDialogToTop()
	{
	}

	/// <summary>A tap on the darkened background behind the dialog.</summary>
	public virtual void CloseFromBackground()
	{
		Close();
	}

	public virtual void Close()
	{
		Closing(true);
	}

	/// <summary>Takes the dialog off RootUI's stack, raises Closed and destroys it.</summary>
	internal void Closing(bool notifyRoot)
	{
		if (isClosed)
		{
			return;
		}
		isClosed = true;
		if (PlaySounds && notifyRoot)
		{
			Sound.PostEvent("dialog_close");
		}
		if (notifyRoot && RootUI.Exists)
		{
			RootUI.Instance.RemoveDialog(this);
		}
		if (Closed != null)
		{
			Closed(this);
		}
		if (this && gameObject)
		{
			Destroy(gameObject);
		}
	}
}
