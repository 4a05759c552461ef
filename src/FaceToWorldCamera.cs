/*
 * Keeps the object's forward axis matched to the world view camera, or the main camera if there is
 * none, chosen once in Start.
 */
using UnityEngine;

public class FaceToWorldCamera : MonoBehaviour {
	private Camera cam;
	
	void Start () {
		cam = WorldView.Current ? WorldView.Current.Camera.theCamera : Camera.main;
		transform.forward = cam.transform.forward;
	}
	
	void Update () {
		transform.forward = cam.transform.forward;
	}
}
