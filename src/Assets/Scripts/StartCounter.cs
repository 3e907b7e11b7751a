using UnityEngine;

// Counts 3, 2, 1 before the mission starts; hidden otherwise.
public class StartCounter : MonoBehaviour {

	tk2dTextMesh CounterTextMesh;

	int CountFrom = 3;
	float SecondsCounted;
	bool Counting;

	void Awake () {
		CounterTextMesh = GetComponent<tk2dTextMesh>();
	}

	void Start () {
		GameMaster.GM.SetMissionStartCounter(this);

		// If StartStartCounter ran before Start, the counter stays visible.
		if (!Counting) {
			gameObject.SetActive(false);
		}
	}

	// hidden while the in-game menu is open, so the count waits for it
	void Update () {
		if (Counting) {
			SecondsCounted += Time.deltaTime;

			// The game starts once CountFrom seconds (3) have passed.
			if (SecondsCounted >= CountFrom) {
				Counting = false;
				GameMaster.GM.SetGameStarted(true);
				gameObject.SetActive(false);
			} else {
				// At 1.4 seconds this shows 3 - 1 = 2, so the text runs 3, 2, 1.
				CounterTextMesh.text = "" + (CountFrom - (int)SecondsCounted);
			}
		}
	}

	public void StartStartCounter () {
		Counting = true;
		SecondsCounted = 0;
		gameObject.SetActive(true);
		CounterTextMesh.text = "" + CountFrom;
	}
}
