using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the NGUI hierarchy. Holds the UI camera and keeps the stack of open dialogs: dialogs are
/// instantiated under the root, the top one is the current dialog, and closing one brings the one
/// below back to the top. Other UI elements (HUDs, overlays, toasts) are added under it as well.
/// </summary>
public class RootUI : MonoBehaviour
{
	private static RootUI instance;

	/// <summary>Fired when a dialog opens while none was open.</summary>
	public event Action FirstDialogOpened;
	/// <summary>Fired when the last open dialog closes.</summary>
	public event Action LastDialogClosed;

	/// <summary>Seconds a dialog takes to fade in.</summary>
	public float DialogFadeIn = 0.2f;
	/// <summary>Optional texture shown blurred behind dialogs instead of a capture of the world.</summary>
	public Texture BlurredBackground;
	/// <summary>Holder for full-screen backgrounds drawn behind dialogs.</summary>
	public GameObject CustomBackgroundHolder;
	public UICamera Camera;
	public GameObject NguiRoot;

	private readonly List<SABaseDialog> dialogs = new List<SABaseDialog>();
	private bool touchControlsEnabled = true;
	private bool debugVisible = true;

	public static bool Exists
	{
		get { return instance != null; }
	}

	/// <summary>The scene's root, made on first use when the scene has none.</summary>
	public static RootUI Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<RootUI>();
				if (instance == null)
				{
					GameObject go = new GameObject("UI Root");
					go.AddComponent<UIRoot>();
					instance = go.AddComponent<RootUI>();
				}
				instance.Init();
			}
			return instance;
		}
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			Init();
		}
	}

	private void Init()
	{
		DontDestroyOnLoad(gameObject);
		if (NguiRoot == null)
		{
			NguiRoot = gameObject;
		}
		if (Camera == null)
		{
			Camera = GetComponentInChildren<UICamera>(true);
		}
		if (Camera == null)
		{
			GameObject cam = AddEmptyGameObject();
			cam.name = "Camera";
			cam.AddComponent<Camera>().orthographic = true;
			Camera = cam.AddComponent<UICamera>();
		}
		if (CustomBackgroundHolder == null)
		{
			CustomBackgroundHolder = AddEmptyGameObject();
			CustomBackgroundHolder.name = "CustomBackground";
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public float Width
	{
		get { UIRoot root = GetComponent<UIRoot>(); return root != null ? Screen.width * root.pixelSizeAdjustment : Screen.width; }
	}

	public float Height
	{
		get { UIRoot root = GetComponent<UIRoot>(); return root != null ? Screen.height * root.pixelSizeAdjustment : Screen.height; }
	}

	/// <summary>UI input on or off (off while loading or restarting, so nothing half set up is touched).</summary>
	public bool TouchControlsEnabled
	{
		get { return touchControlsEnabled; }
		set
		{
			touchControlsEnabled = value;
			if (Camera != null)
			{
				Camera.enabled = value;
			}
		}
	}

	public bool HasDialog
	{
		get { PruneDestroyed(); return dialogs.Count > 0; }
	}

	public bool HasBlockingDialog()
	{
		foreach (SABaseDialog dialog in dialogs)
		{
			if (dialog && dialog.IsBlocking)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The dialog on top of the stack, or null.</summary>
	public SABaseDialog GetCurrentDialog()
	{
		PruneDestroyed();
		return dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null;
	}

	public void CloseCurrentDialog()
	{
		SABaseDialog dialog = GetCurrentDialog();
		if (dialog != null)
		{
			dialog.Close();
		}
	}

	public void CloseAllDialogs()
	{
		for (int i = dialogs.Count - 1; i >= 0; i--)
		{
			if (i < dialogs.Count && dialogs[i])
			{
				dialogs[i].Close();
			}
		}
		dialogs.Clear();
	}

	/// <summary>
	/// True when the world should ignore touches: UI input is off, the touch is over a UI widget, or a
	/// dialog covers the world (any dialog when anyDialog is set, else only blocking ones).
	/// </summary>
	public static bool IsTouchBlockedByUI(bool anyDialog = false)
	{
		if (!Exists)
		{
			return false;
		}
		if (!instance.touchControlsEnabled)
		{
			return true;
		}
		GameObject hovered = UICamera.hoveredObject;
		if (hovered != null && hovered.GetComponent<SAUITouchHitPassThough>() == null)
		{
			return true;
		}
		return anyDialog ? instance.HasDialog : instance.HasBlockingDialog();
	}

	/// <summary>Instantiates a dialog prefab under the root and puts it on top of the dialog stack.</summary>
	public static GameObject AddDialogPrefab(UnityEngine.Object prefab)
	{
		GameObject go = AddPrefab(prefab);
		if (go != null)
		{
			SABaseDialog dialog = go.GetComponent<SABaseDialog>();
			if (dialog != null)
			{
				Instance.PushDialog(dialog);
			}
		}
		return go;
	}

	public static T AddDialogPrefab<T>(UnityEngine.Object prefab) where T : Component
	{
		GameObject go = AddPrefab(prefab);
		if (go == null)
		{
			return null;
		}
		T component = go.GetComponent<T>() ?? go.AddComponent<T>();
		SABaseDialog dialog = component as SABaseDialog ?? go.GetComponent<SABaseDialog>();
		if (dialog != null)
		{
			Instance.PushDialog(dialog);
		}
		return component;
	}

	/// <summary>
	/// The prefab of a UI class: the configured asset when there is one, else the resource UI/ClassName.
	/// </summary>
	public static GameObject LoadUIPrefab<T>(com.torvinex.wolf.config.UnityAsset asset = null) where T : Component
	{
		GameObject prefab = null;
		if (asset != null && !string.IsNullOrEmpty(asset.id))
		{
			prefab = ResourceLoader.Instance.Load(asset, true) as GameObject;
		}
		if (prefab == null || prefab.GetComponent<T>() == null)
		{
			T component = Resources.Load<T>("UI/" + typeof(T).Name);
			prefab = component != null ? component.gameObject : prefab;
		}
		return prefab;
	}

	/// <summary>Opens the dialog of a UI class from its prefab (see LoadUIPrefab).</summary>
	public static T ShowDialog<T>(com.torvinex.wolf.config.UnityAsset asset = null) where T : Component
	{
		GameObject prefab = LoadUIPrefab<T>(asset);
		return prefab == null ? null : AddDialogPrefab<T>(prefab);
	}

	/// <summary>Instantiates any UI prefab (HUD, overlay, toast) under the root.</summary>
	public static GameObject AddPrefab(UnityEngine.Object prefab)
	{
		GameObject source = prefab as GameObject ?? (prefab is Component ? ((Component)prefab).gameObject : null);
		if (source == null)
		{
			Debug.LogError("RootUI: no prefab to add");
			return null;
		}
		return NGUITools.AddChild(Instance.NguiRoot, source);
	}

	public static T AddPrefab<T>(UnityEngine.Object prefab) where T : Component
	{
		GameObject go = AddPrefab(prefab);
		return go == null ? null : (go.GetComponent<T>() ?? go.AddComponent<T>());
	}

	public GameObject AddEmptyGameObject()
	{
		GameObject go = new GameObject("GameObject");
		go.transform.parent = NguiRoot != null ? NguiRoot.transform : transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = gameObject.layer;
		return go;
	}

	private void PushDialog(SABaseDialog dialog)
	{
		if (dialogs.Contains(dialog))
		{
			return;
		}
		dialogs.Add(dialog);
		UpdateHiddenElements();
		if (dialogs.Count == 1 && FirstDialogOpened != null)
		{
			FirstDialogOpened();
		}
	}

	private void Update()
	{
		PruneDestroyed();
	}

	/// <summary>Drops dialogs destroyed without Close (screens that fade out and destroy themselves), as if they closed.</summary>
	private void PruneDestroyed()
	{
		SABaseDialog top = dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null;
		if (dialogs.RemoveAll(d => !d) == 0)
		{
			return;
		}
		UpdateHiddenElements();
		if (dialogs.Count == 0)
		{
			if (LastDialogClosed != null)
			{
				LastDialogClosed();
			}
		}
		else if (dialogs[dialogs.Count - 1] != top)
		{
			dialogs[dialogs.Count - 1].MovedDialogToTop();
		}
	}

	/// <summary>Called by a dialog as it closes; the dialog below it becomes current again.</summary>
	public void RemoveDialog(SABaseDialog dialog)
	{
		int index = dialogs.IndexOf(dialog);
		if (index < 0)
		{
			return;
		}
		bool wasTop = index == dialogs.Count - 1;
		dialogs.RemoveAt(index);
		dialogs.RemoveAll(d => d == null);
		UpdateHiddenElements();
		if (dialogs.Count == 0)
		{
			if (LastDialogClosed != null)
			{
				LastDialogClosed();
			}
		}
		else if (wasTop)
		{
			dialogs[dialogs.Count - 1].MovedDialogToTop();
		}
	}

	/// <summary>Elements marked HideOnDialog are hidden while a blocking dialog is open.</summary>
	private void UpdateHiddenElements()
	{
		bool hide = HasBlockingDialog() || !debugVisible;
		foreach (HideOnDialog element in NguiRoot.GetComponentsInChildren<HideOnDialog>(true))
		{
			element.SetHidden(hide);
		}
	}

	/// <summary>Debug "hide UI": hides or restores everything under the root but the camera.</summary>
	public void SetDebugVisible(bool visible)
	{
		debugVisible = visible;
		foreach (Transform child in NguiRoot.transform)
		{
			if (Camera == null || child != Camera.transform)
			{
				child.gameObject.SetActive(visible);
			}
		}
	}

	/// <summary>Loads the configured UI fonts and keeps them retained, so the first dialog does not hitch on them.</summary>
	public void PreloadFonts()
	{
		var config = Config.Shared ?? Config.SharedBaked;
		if (config == null || config.uiConfig == null || config.uiConfig.defaultUIFonts == null)
		{
			return;
		}
		foreach (var font in config.uiConfig.defaultUIFonts)
		{
			if (font != null && !ResourceLoader.Instance.IsLoaded(font.id))
			{
				ResourceLoader.Instance.Pool.Retain("preload_font_" + font.id, ResourceLoader.Instance.Load(font, true));
			}
		}
	}

	/// <summary>Removes every dialog and element added under the root (app restart and first load).</summary>
	public static void RemoveElements()
	{
		if (!Exists)
		{
			return;
		}
		RootUI root = instance;
		foreach (SABaseDialog dialog in root.dialogs.ToArray())
		{
			if (dialog)
			{
				dialog.Closing(false);
			}
		}
		root.dialogs.Clear();
		foreach (Transform child in root.NguiRoot.transform)
		{
			GameObject go = child.gameObject;
			if ((root.Camera == null || go != root.Camera.gameObject) && go != root.CustomBackgroundHolder)
			{
				Destroy(go);
			}
		}
		foreach (Transform child in root.CustomBackgroundHolder.transform)
		{
			Destroy(child.gameObject);
		}
	}
}
