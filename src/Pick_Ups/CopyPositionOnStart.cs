/*
 * Moves this object once, at Start, to another object's world position; it doesn't follow it
 * afterward.
 */
using UnityEngine;

public class CopyPositionOnStart : MonoBehaviour {
	
	public GameObject ObjectToCopyPositionFrom;
		// Use this for initialization
	void Start () {
		transform.position = ObjectToCopyPositionFrom.transform.position;
	}
}
