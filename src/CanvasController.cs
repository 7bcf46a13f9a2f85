/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class CanvasController : MonoBehaviour {

	void Start () {
	}

	void Update () {

	}
}
