using UnityEngine;

public class ConstantRotater : MonoBehaviour
{
	public Vector3 Delta;
	
	// Update is called once per frame
	void Update () 
	{
		// Delta is degrees per second on each axis, so the speed does not depend on frame rate.
		this.transform.Rotate (Delta*Time.deltaTime);
	}
}
