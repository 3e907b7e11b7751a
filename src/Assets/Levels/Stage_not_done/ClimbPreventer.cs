/*
 * Starts the linked ground's boosted spin whenever a Player- or Player2-tagged object enters this
 * trigger.
 */
using UnityEngine;

public class ClimbPreventer : MonoBehaviour {
	public RotateGroundByItself RGBIScript;
	// Use this for initialization
	void Start () {
		
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "Player" || other.tag == "Player2"){
			RGBIScript.StartIncreasedRotation();
		}
	}
}
