/*
 * Post-processing pass that draws the camera image through a material built from a shader, or
 * copies it unchanged when there is no material. SetShader can swap the material at any time.
 */
using UnityEngine;

public class CameraShaderEffect : MonoBehaviour {
	public Shader Shader;
	public Material mat;

	public void Start() {
		if (Shader && ! mat) {
			SetShader(Shader);
		}
	}

	public void SetShader(Shader shader) {
		Shader = shader;
		mat = new Material(shader);
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination) {
		if (mat) {
			Graphics.Blit(source, destination, mat);
		} else {
			Graphics.Blit(source, destination);
		}
	}
}
