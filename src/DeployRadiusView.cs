/*
 * Makes and drives the deploy circle. Create places it under the world's entity holder, Update
 * moves it to the pointer's ground point each frame, and Deployed or Cancelled removes it.
 */
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Circle following the pointer over the field while a deploy button is dragged; it plays out
/// when the deploy happens or is cancelled.
/// </summary>
public class DeployRadiusView : MonoBehaviour
{
    public float Radius = 1f;

    public static DeployRadiusView Create(UnityAsset asset, float radius)
    {
        if (!WorldView.Current)
        {
            return null;
        }
        // A missing asset or a failed load falls back to an empty object.
        GameObject go = asset != null ? ResourceLoader.Instance.LoadInto(WorldView.Current.EntitiesHolder, asset, Vector3.zero) : null;
        if (go == null)
        {
            go = new GameObject("DeployRadius");
            go.transform.parent = WorldView.Current.EntitiesHolder;
        }
        // A loaded prefab may already carry this component; it is reused rather than added twice.
        DeployRadiusView view = go.GetComponent<DeployRadiusView>() ?? go.AddComponent<DeployRadiusView>();
        view.SetRadius(radius);
        return view;
    }

    public void SetRadius(float radius)
    {
        Radius = radius;
        // The scale is the diameter, with a floor of 0.01: radius 3 gives scale 6, and radius 0
        // gives 0.01.
        transform.localScale = Vector3.one * Mathf.Max(0.01f, radius * 2f);
    }

    protected virtual void Update()
    {
        if (WorldView.Current)
        {
            Vector3 ground = WorldView.Current.GetGroundPointFromScreen(Input.mousePosition);
            transform.position = TileViewUtils.ModelToView(ground);
        }
    }

    public virtual void Deployed()
    {
        // A deploy may fade the circle out, while a cancel destroys it at once.
        VFXFadeOut.FadeOrDestroy(gameObject);
    }

    public virtual void Cancelled()
    {
        Destroy(gameObject);
    }
}
