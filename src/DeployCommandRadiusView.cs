using UnityEngine;

/// <summary>
/// Deploy circle for commanding a unit: also marks the area around the unit where a command may
/// not be dropped.
/// </summary>
public class DeployCommandRadiusView : DeployRadiusView
{
    public CommandableEntityWDisplay Commandable;
    public float MinRange;

    public static DeployCommandRadiusView Create(CommandableEntityWDisplay commandable, float minRange)
    {
        DeployRadiusView baseView = Create(Config.WorldConfig.deployCommandRadius, 1f);
        if (baseView == null)
        {
            return null;
        }
        GameObject go = baseView.gameObject;
        Destroy(baseView);
        DeployCommandRadiusView view = go.AddComponent<DeployCommandRadiusView>();
        view.Commandable = commandable;
        view.MinRange = minRange;
        return view;
    }

    /// <summary>True while the pointer is too close to the unit to give it a command.</summary>
    public bool TooClose
    {
        get
        {
            if (Commandable == null || !WorldView.Current)
            {
                return false;
            }
            Vector3 ground = WorldView.Current.GetGroundPointFromScreen(Input.mousePosition);
            return Vector3.Distance(ground, Commandable.Entity.CenterPosition) < MinRange;
        }
    }
}
