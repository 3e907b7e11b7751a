/*
 * On Awake, replaces the Rigidbody2D's local centre of mass with CenterOfMassNew.
 */
using UnityEngine;

public class CenterOfMass : MonoBehaviour {

	public Vector2 CenterOfMassNew;

	void Awake () 
	{
		GetComponent<Rigidbody2D>().centerOfMass = CenterOfMassNew;
	}
}
