using UnityEngine;

// An effect that plays once where it is launched, then goes back to its launcher.
public class PlayOnceAnimEffect : MonoBehaviour {

	LevelObjectLauncher LauncherParent;
	int IndexInArray;

	float TimeActive;
	float SecondsBeforeRemoval = 0.5f;

	void Start () {
		LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>();
	}

	void Update () {
		if (TimeActive < SecondsBeforeRemoval) {
			TimeActive += Time.deltaTime;
		} else {
			LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		}
	}

	public void SetIndexInArray (int Index) {
		IndexInArray = Index;
	}

	public void Activate (float scale) {
		TimeActive = 0;
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
