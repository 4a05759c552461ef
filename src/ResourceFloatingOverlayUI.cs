/*
 * Creates a copy of a prefab that shows a resource amount, set without animation. StartFloat then
 * plays a float-up animation on that amount's transform with arguments 80 and 2. Both steps are
 * skipped when no resource symbol is assigned.
 */
using UnityEngine;

using com.torvinex.wolf.config;

using ArrayUtils = System.Array;

public class ResourceFloatingOverlayUI : MonoBehaviour
{
	[SerializeField]
	ResourceAmountSymbol resource;

	public static ResourceFloatingOverlayUI Spawn (ResourceFloatingOverlayUI prefab, ResourceType resType, int amount) {
		GameObject go = (GameObject)Object.Instantiate (prefab.gameObject);
		ResourceFloatingOverlayUI r = go.GetComponent<ResourceFloatingOverlayUI> ();

		if (r.resource != null) {
			r.resource.Set (resType, amount, animate:false);
		}

		return r;
	}

	public void StartFloat () {
		if (resource != null) {
			WorldTrackingUI.DoFloatUpAnimation (resource.transform, 80, 2f);
		}
	}
}
