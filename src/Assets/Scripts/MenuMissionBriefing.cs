/*
 * Placeholder component whose Start and Update do nothing.
 */
using UnityEngine;

public class MenuMissionBriefing : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
