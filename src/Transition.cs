using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loading screen that covers scene changes. Show fades it in and returns a Lock; the screen stays up
/// (State FadedIn) until every lock is released, then fades out. Scene changes wait for FadedIn, and
/// work queued with WhenReleased runs once the screen is gone. While it is up the UI takes no touches.
/// </summary>
public class Transition : MonoBehaviour
{
	/// <summary>Held by whoever needs the loading screen up; Release lets it go (once).</summary>
	public class Lock
	{
		public readonly TransitionType Type;
		public bool Released { get; private set; }

		internal Lock(TransitionType type)
		{
			Type = type;
		}

		public void Release()
		{
			if (Released)
			{
				return;
			}
			Released = true;
			locks.Remove(this);
			if (locks.Count == 0)
			{
				BeginFadeOut();
			}
		}
	}

	private static readonly List<Lock> locks = new List<Lock>();
	private static readonly List<Action> whenReleased = new List<Action>();
	private static Transition instance;
	private static TranstionState state = TranstionState.FadedOut;
	private static float stateTime;

	public static string Text { get; private set; }
	/// <summary>Progress bar value 0..1, or below zero for none.</summary>
	public static float Progress { get; private set; }

	public UILabel Label;

	public static TranstionState State
	{
		get { return state; }
	}

	/// <summary>True while the loading screen is up or fading.</summary>
	public static bool Transitioning
	{
		get { return state != TranstionState.FadedOut; }
	}

	public static bool IsFadedIn
	{
		get { return state == TranstionState.FadedIn; }
	}

	private static float FadeTime
	{
		get { return locks.Count > 0 && locks[0].Type == TransitionType.QuickLoad ? 0.1f : 0.4f; }
	}

	public static Lock Show(TransitionType type = TransitionType.Default)
	{
		var l = new Lock(type);
		locks.Add(l);
		Ensure();
		if (state == TranstionState.FadedOut || state == TranstionState.FadingOut)
		{
			SetState(TranstionState.FadingIn);
			if (RootUI.Exists)
			{
				RootUI.Instance.TouchControlsEnabled = false;
			}
		}
		return l;
	}

	public static void ReleaseAllLocks()
	{
		foreach (Lock l in locks.ToArray())
		{
			l.Release();
		}
	}

	/// <summary>Runs the action once no transition is showing (at once if none is).</summary>
	public static void WhenReleased(Action action)
	{
		if (state == TranstionState.FadedOut)
		{
			action();
		}
		else
		{
			whenReleased.Add(action);
		}
	}

	public static void SetText(string text)
	{
		Text = text ?? string.Empty;
		if (instance != null && instance.Label != null)
		{
			instance.Label.text = Text;
		}
	}

	public static void SetProgress(float progress)
	{
		Progress = progress < 0f ? -1f : Mathf.Clamp01(progress);
	}

	public static void AddProgress(float amount)
	{
		SetProgress(Mathf.Max(0f, Progress) + amount);
	}

	private static void Ensure()
	{
		if (instance == null)
		{
			GameObject go = RootUI.Instance.AddEmptyGameObject();
			go.name = "Transition";
			UIPanel panel = go.AddComponent<UIPanel>();
			panel.depth = 1000;
			instance = go.AddComponent<Transition>();
			instance.Label = NGUITools.AddChild<UILabel>(go);
		}
	}

	private static void BeginFadeOut()
	{
		if (state == TranstionState.FadingIn || state == TranstionState.FadedIn)
		{
			SetState(TranstionState.FadingOut);
		}
	}

	private static void SetState(TranstionState next)
	{
		state = next;
		stateTime = 0f;
		if (next == TranstionState.FadedOut)
		{
			SetText(string.Empty);
			Progress = -1f;
			if (RootUI.Exists)
			{
				RootUI.Instance.TouchControlsEnabled = true;
			}
			Action[] pending = whenReleased.ToArray();
			whenReleased.Clear();
			foreach (Action action in pending)
			{
				action();
			}
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			locks.Clear();
			if (state != TranstionState.FadedOut)
			{
				SetState(TranstionState.FadedOut);
			}
		}
	}

	private void Update()
	{
		stateTime += Time.unscaledDeltaTime;
		float t = Mathf.Clamp01(stateTime / FadeTime);
		UIPanel panel = GetComponent<UIPanel>();
		switch (state)
		{
			case TranstionState.FadingIn:
				panel.alpha = t;
				if (t >= 1f)
				{
					SetState(locks.Count > 0 ? TranstionState.FadedIn : TranstionState.FadingOut);
				}
				break;
			case TranstionState.FadingOut:
				panel.alpha = 1f - t;
				if (t >= 1f)
				{
					SetState(TranstionState.FadedOut);
				}
				break;
			case TranstionState.FadedIn:
				panel.alpha = 1f;
				break;
			default:
				panel.alpha = 0f;
				break;
		}
	}
}
