using UnityEngine;

/// <summary>
/// Sits disabled on a player camera; NetworkPlayer enables it for the own player, and on start it
/// sets the camera's per-layer cull distances (0 keeps the far plane).
/// </summary>
public class CameraCulling : MonoBehaviour {

	public float[] distances = new float[32];

	void Start () {
		GetComponent<Camera> ().layerCullDistances = distances;
	}
}
