/*
 * Renders at depth 3 without clearing, so it draws over lower-depth cameras.
 */
using UnityEngine;

public class UICamera : MonoBehaviour {
	
	void Start () {
		camera.depth = 3;
		camera.clearFlags = CameraClearFlags.Nothing;
	}
	
}
