using UnityEngine;

/// <summary>
/// View part of a building: keeps the model on the building's footprint and shows construction
/// progress while work is in progress.
/// </summary>
public class BuildingViewComponent : ViewComponent
{
    public float WorkProgress { get; private set; }

    public override void OnInit()
    {
        base.OnInit();
        if (Entity != null)
        {
            Entity.Position.Changed += HandlePositionChanged;
        }
    }

    private void HandlePositionChanged(EntityPosition position)
    {
        transform.position = Entity.ViewPosition;
    }

    private void Update()
    {
        if (Entity != null && Entity.Building != null)
        {
            WorkProgress = Entity.Building.WorkInProgress ? Entity.Building.GetWorkProgress() : 1f;
        }
    }

    /// <summary>Turns the model to face the camera, as for a building portrait.</summary>
    public void FaceToCamera(Camera cam)
    {
        if (cam != null)
        {
            TileViewUtils.FaceToCamera(transform, cam);
        }
    }

    public override void OnRelease()
    {
        base.OnRelease();
        if (Entity != null)
        {
            Entity.Position.Changed -= HandlePositionChanged;
        }
    }
}
