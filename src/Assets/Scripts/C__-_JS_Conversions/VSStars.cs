/*
 * Shows one player's versus score as stars. Start shows the first PointsToWin whole stars with
 * their active overlays hidden, then lights one active star per saved point for PlayerID 1 or 2.
 * ActivateStar lights, scales and sounds the star for a new score.
 */
using UnityEngine;

public class VSStars : MonoBehaviour {

	public GameObject[] StarsWhole;
	public GameObject[] StarsActive;
	
	int PointsToWin;
	
	public int PlayerID;

	void Start () {
		PointsToWin = GameMaster.GM.GetPointsNeededToWin();
		
		int ScoreP1 = PlayerPrefs.GetInt("VSScoreP1");
		int ScoreP2 = PlayerPrefs.GetInt("VSScoreP2");
		
		for(int i = 0; i < StarsWhole.Length; i ++){
			if(i < PointsToWin){
				StarsWhole[i].SetActive(true);
				StarsActive[i].SetActive(false);
			}else {
				StarsWhole[i].SetActive(false);
			}
		}
		
		if(PlayerID == 1) {
			
			for(int i = 0; i < StarsActive.Length; i ++){
				
				if(i < ScoreP1){
					StarsActive[i].SetActive(true);
				}
				
			}
			
		}else if(PlayerID == 2) {
			
			for(int i = 0; i < StarsActive.Length; i ++){
				
				if(i < ScoreP2){
					StarsActive[i].SetActive(true);
				}
				
			}
			
		}else {
			Debug.LogWarning("VSStars: PlayerID not valid.");
		}
	}
	
	public void ActivateStar (int score) {
		
		// Score is 1-based, so a score of 2 uses index 1.
		StarsActive[score-1].SetActive(true);
		StarsWhole[score-1].GetComponent<ScaleUpEffect>().StartScaleEffect();
		StarsWhole[score-1].GetComponent<AudioSource>().Play();
		
	}
}
