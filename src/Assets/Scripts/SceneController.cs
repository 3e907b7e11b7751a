/*
 * Caps rendering at 30 frames per second as soon as this component wakes.
 */
using UnityEngine;

public class SceneController : MonoBehaviour
{
	void Awake () 
	{
		Application.targetFrameRate = 30;
	}
}
