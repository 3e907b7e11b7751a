/*
 * Puts this object's particle system renderer on the "ForeGround" sorting layer at Start, so it
 * draws in that layer's order.
 */
using UnityEngine;

public class SortingLayerForeGround : MonoBehaviour
{
	void Start ()
	{
		particleSystem.renderer.sortingLayerName = "ForeGround";
	}
}
