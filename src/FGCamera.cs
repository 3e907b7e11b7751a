/*
 * Each frame copies the main camera's x and y onto this object while keeping its own z.
 */
using UnityEngine;

public class FGCamera : MonoBehaviour
{
	Vector3 OriginalPos;
	Transform CamT;

	void Start ()
	{
		CamT = Camera.main.transform;
		OriginalPos = transform.position;
	}
	
	void Update ()
	{
		transform.position=new Vector3(CamT.position.x,CamT.position.y,transform.position.z);
	}
}
