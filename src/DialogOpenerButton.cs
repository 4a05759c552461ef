/*
 * Opens a dialog prefab through RootUI when the linked button is clicked, subscribing in Start and
 * unsubscribing in OnDestroy.
 */
using torvinex.wolf;
using UnityEngine;

public class DialogOpenerButton : MonoBehaviour, Symbolic
{
	public BaseDialog DialogPrefab;
	public ButtonSymbol Button;

	public void Start()
	{
		Button.OnClick += HandleClick;
	}

	public void OnDestroy()
	{
		Button.OnClick -= HandleClick;
	}

	void HandleClick (ButtonSymbol Button)
	{
		RootUI.AddDialogPrefab(DialogPrefab.gameObject);
	}
}
