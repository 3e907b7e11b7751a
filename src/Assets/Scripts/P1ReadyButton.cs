/*
 * In single-player, mirrors the button's x position across its parent's centre, for example from
 * -3 to 3.
 */
using UnityEngine;

public class P1ReadyButton : MonoBehaviour {
	
	void Start () {
		if (GameMaster.GM.GetGameMode() == "1p") {
			SwitchToRightSideOfScreen();
		}
	}
	
	private void SwitchToRightSideOfScreen () {
		transform.localPosition = new Vector3(-transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
	}
	
	private void SwitchToMiddleOfScreen () {
		transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
	}
}
