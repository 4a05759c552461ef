using UnityEngine;

/// <summary>
/// Shows, during a battle, the ground where troops may be deployed.
/// </summary>
public class DeployabilityGridView : MonoBehaviour
{
    public bool Showing { get; private set; }

    public void Show()
    {
        Showing = true;
    }

    public void Hide()
    {
        Showing = false;
    }
}
