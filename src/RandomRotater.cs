/*
 * Turns the object's local rotation steadily about a set axis, applied after a fixed Euler base
 * orientation.
 */
using UnityEngine;

public class RandomRotater : MonoBehaviour
{
    private float t = 0.0f;
	public Vector3 initialRotation = Vector3.zero;
	public Vector3 axis = new Vector3(0,0,1);
	public float distance = 80.0f;
	public float speed = 0.01f;
	
	void Update () {
		// t is an angle in degrees, so at speed 0.01 it grows by 0.01 degrees each second.
		t += speed * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(initialRotation) * Quaternion.AngleAxis(t, axis);
	}
}
