using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button of the battle bars that the player drags onto the field to deploy something (a squad,
/// a spell, a command). Pressing and releasing is reported through OnPress; the deployer then asks
/// the button to deploy at the tile under the pointer.
/// </summary>
public class BattleDeployButton : MonoBehaviour
{
    public ButtonSymbol Button;
    public UILabel[] Labels = new UILabel[0];

    public Action<BattleDeployButton, bool> OnPress;

    /// <summary>Asks the bar to put a new button made from the prefab beside (or instead of) this one.</summary>
    public Func<BattleDeployButton, BattleDeployButton, bool, BattleDeployButton> SwapWithPrefabRequest;

    public event Action CancelDeployRequest;

    private float visibility = 1f;

    public bool Dragging { get; private set; }

    /// <summary>0 hides the button, 1 shows it fully; tweened when it appears or goes.</summary>
    public float Visibility
    {
        get { return visibility; }
        set
        {
            visibility = value;
            transform.localScale = Vector3.one * Mathf.Max(0.001f, value);
        }
    }

    /// <summary>How much of a slot this button takes in its bar's stack.</summary>
    public virtual float StackPercent
    {
        get { return 1f; }
    }

    protected virtual void Awake()
    {
        if (Button == null)
        {
            Button = GetComponent<ButtonSymbol>();
        }
        if (Button != null)
        {
            Button.OnPress += (b, pressed) =>
            {
                if (OnPress != null)
                {
                    OnPress(this, pressed);
                }
            };
        }
    }

    public void SetText(string text, int index)
    {
        if (index >= 0 && index < Labels.Length && Labels[index] != null)
        {
            Labels[index].text = text;
        }
        else if (Button != null)
        {
            Button.SetText(text, index);
        }
    }

    public virtual void SetDragging(bool dragging)
    {
        Dragging = dragging;
    }

    public virtual bool CanStartDeploy()
    {
        return true;
    }

    /// <summary>Adds the radius views to show on the field while this button is dragged.</summary>
    public virtual void AddRadiusView(BattleSpellsBar spellsBar, List<DeployRadiusView> radiusViews)
    {
    }

    /// <summary>Deploys at the tile; false when nothing was deployed.</summary>
    public virtual bool TryDeploy(TilePosition tile)
    {
        return false;
    }

    /// <summary>Asks the deployer to stop dragging this button.</summary>
    public void CancelDeploy()
    {
        if (CancelDeployRequest != null)
        {
            CancelDeployRequest();
        }
    }
}
