/*
 * Gives a background layer a parallax effect by following the camera's movement since Start at a
 * reduced rate. The whole object moves as one, with each axis divided by its own factor. Nothing
 * moves while GameMaster reports low-performance settings.
 */
using UnityEngine;

public class MoveHorizonBG : MonoBehaviour {

	public float ParallaxOffsetX = 1.2f;
	public float ParallaxOffsetY = 1.2f;
	private GameObject[] BGObjects;
	private float OriginalPosX;
	private float OriginalPosY;
	
	private Transform t;
	private Transform CamT;
	
	void Start () {
		SetStartVars();
	}
	
	void Update () {
		if (!GameMaster.GM.GetLowPerformanceSettingsOn()) {
			MoveBGObjects();
		}
	}

	private void SetStartVars () {
		t = transform;
		CamT = Camera.main.transform;
		OriginalPosX = CamT.position.x;
		OriginalPosY = CamT.position.y;
		
		BGObjects = new GameObject[transform.childCount];
		int counter = 0;
		foreach (Transform child in transform) {
			BGObjects[counter] = child.gameObject;
			counter++;
		}
	}
	
	// move the layers of the BG at different speeds along the x and y axis for Parallax effect
	private void MoveBGObjects () {
		// An axis with a factor of 0 stays in place, and if both are 0 nothing moves. For example,
		// a factor of 1.2 with the camera 12 units right of its start puts the layer at x = 10;
		// larger factors move the layer less.
		if (ParallaxOffsetX == 0 && ParallaxOffsetY != 0) {
			t.position = new Vector3(t.position.x, (CamT.position.y - OriginalPosY) / ParallaxOffsetY, t.position.z);
		} else if (ParallaxOffsetY != 0) {
			t.position = new Vector3((CamT.position.x - OriginalPosX) / ParallaxOffsetX, (CamT.position.y - OriginalPosY) / ParallaxOffsetY, t.position.z);
		} else if (ParallaxOffsetX != 0) {
			t.position = new Vector3((CamT.position.x - OriginalPosX) / ParallaxOffsetX, t.position.y, t.position.z);
		}
	}
}
