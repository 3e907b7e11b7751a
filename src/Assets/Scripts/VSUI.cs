using UnityEngine;

// The duel's score: a row of stars for each knight.
public class VSUI : MonoBehaviour {

	public void GainStar (int player) {
		string scoreKey = "VSScoreP" + player;
		// A missing key counts as 0, so the first star is 1; the total stays in PlayerPrefs.
		int score = PlayerPrefs.GetInt(scoreKey) + 1;
		PlayerPrefs.SetInt(scoreKey, score);

		// Passing true also reaches inactive star rows.
		foreach (VSStars stars in GetComponentsInChildren<VSStars>(true)) {
			if (stars.PlayerID == player) {
				stars.ActivateStar(score);
			}
		}
	}
}
