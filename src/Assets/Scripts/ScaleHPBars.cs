/*
 * In two-player mode, halves the width of each listed object once at Start and moves it to x = 6.7
 * or -6.7 on its own side. Other modes leave the objects as placed.
 */
using UnityEngine;

public class ScaleHPBars : MonoBehaviour
{
	public GameObject[] ObjectsToScaleDown;
	
	void Start ()
	{
		// scale down to 50% width if in 2 player mode
		if (GameMaster.GM.GetGameMode() == "2p") {
			
			for (int i = 0; i < ObjectsToScaleDown.Length; i++)
			{
				ObjectsToScaleDown[i].transform.localScale	= new Vector3(ObjectsToScaleDown[i].transform.localScale.x / 2.0f, 
					                                               ObjectsToScaleDown[i].transform.localScale.y,
					                                               ObjectsToScaleDown[i].transform.localScale.z);
				
				// The side is judged by the current local x. An object at exactly 0 counts as left
				// and goes to -6.7.
				if (ObjectsToScaleDown[i].transform.localPosition.x > 0) {
					ObjectsToScaleDown[i].transform.localPosition = new Vector3(6.7f, 
					                                                            ObjectsToScaleDown[i].transform.localPosition.y,
					                                                            ObjectsToScaleDown[i].transform.localPosition.z);
				}
				else {
					ObjectsToScaleDown[i].transform.localPosition = new Vector3(-6.7f, 
					                                                            ObjectsToScaleDown[i].transform.localPosition.y,
					                                                            ObjectsToScaleDown[i].transform.localPosition.z);
				}
			}
		}
	}
	
	void Update ()
	{
	
	}
}
