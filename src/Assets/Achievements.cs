/*
 * Reports named achievements to the platform's social service as fully unlocked, through one
 * shared instance in ACH. Gameplay code calls the public wrappers, and each one passes a fixed
 * achievement ID to UnlockAchievement. Reports are sent only on the iPhone player. On any other
 * platform every wrapper does nothing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Achievements : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake, and left unchanged while that instance exists.
	/// </summary>
	public static Achievements ACH; // reference this script from anyone

	void Awake () {
		// Destroy(this) removes only this component from a second instance, not its GameObject, so
		// ACH still points to the first one.
		if(ACH != null){
			Destroy(this); // do not have more than one instance
		}
		else{
			ACH = this; // this script will be the ref
		}
	}

	/// <summary>
	/// A value of 100.0f reports the achievement as complete, not as partial progress. The ID
	/// string must match an achievement ID set up with the platform's achievement service.
	/// </summary>
	void UnlockAchievement(string achievementIDName){
		// On Android, in the editor and on other players the call is skipped entirely.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Social.ReportProgress (achievementIDName, 100.0f, DidAchievementUnlock);
		}
	}
	
	/// <summary>
	/// The success flag from the social service is ignored, so a failed report leaves no trace
	/// here.
	/// </summary>
	void DidAchievementUnlock(bool isTrue){
	}

	// TAKE IT EASY ACHIEVEMENTS **************************************
	
	public void FallDownWithFullHealthUnlock(){
		UnlockAchievement ("FallDownWithFullHealth");
	}

	public void FailFirstLevelUnlock(){
		UnlockAchievement ("FailFirstLevel");
	}
	
	public void FinishLevelInCoopModeUnlock(){
		UnlockAchievement ("FinishLevelInCoopMode");
	}
	
	public void OneMultiKillReachedUnlock(){
		UnlockAchievement ("OneMultiKillReached");
	}
	
	public void WinWithOnePlayerDeadUnlock(){
		UnlockAchievement ("WinWithOnePlayerDead");
	}
	
	public void FinishLevelWithFullHealthUnlock(){
		UnlockAchievement ("FinishLevelWithFullHealth");
	}
	
	public void DieMissingOnePointUnlock(){
		UnlockAchievement ("DieMissingOnePoint");
	}
	
	// BOSSES AND COLLECTING ACHIEVEMENTS **************************************
	
	public void FirstBossDefeatedUnlock(){
		UnlockAchievement ("FirstBossDefeated");
	}

	public void SecondBossDefeatedUnlock(){
		UnlockAchievement ("SecondBossDefeated");
	}

	public void ThirdBossDefeatedUnlock(){
		UnlockAchievement ("ThirdBossDefeated");
	}

	public void KillAwokenBeastUnlock(){
		UnlockAchievement ("KillAwokenBeast");
	}
	
	public void DestroyContainersUnlock(){
		UnlockAchievement ("DestroyContainers");
	}
	
	// WEAPON SKILL ACHIEVEMENTS **************************************
	
	public void CriticalHitsScimitarUnlock(){
		UnlockAchievement ("CriticalHitsScimitar");
	}
	
	public void CriticalHitsBroadSwordUnlock(){
		UnlockAchievement ("CriticalHitsBroadSword");
	}
	
	public void CriticalHitsAxeUnlock(){
		UnlockAchievement ("CriticalHitsAxe");
	}
	
	public void CriticalHitsDoubleBladeUnlock(){
		UnlockAchievement ("CriticalHitsDoubleBlade");
	}
	
	// WEAPON COMBOS ACHIEVEMENTS **************************************
	
	public void CombosScimitarUnlock(){
		UnlockAchievement ("CombosScimitar");
	}
	
	public void CombosBroadSwordUnlock(){
		UnlockAchievement ("CombosBroadSword");
	}
	
	public void CombosAxeUnlock(){
		UnlockAchievement ("CombosAxe");
	}
	
	public void CombosDoubleBladeUnlock(){
		UnlockAchievement ("CombosDoubleBlade");
	}
	
	public void MultiKillsUnlock(){
		UnlockAchievement ("MultiKills");
	}
	
	// VS MODE ACHIEVEMENTS **************************************
	
	public void VSWin3To0Unlock(){
		UnlockAchievement ("VSWin3To0");
	}
	
	public void VSLoseARoundWithFullHealthUnlock(){
		UnlockAchievement ("VSLoseARoundWithFullHealth");
	}
	
	public void VSWinAfterBeingFarBehindUnlock(){
		UnlockAchievement ("VSWinAfterBeingFarBehind");
	}
	
	public void PushEnemiesOffACliffUnlock(){
		UnlockAchievement ("PushEnemiesOffACliff");
	}
	
	// STARS! ACHIEVEMENTS **************************************
	
	public void MapOneAllStarsCollectedUnlock(){
		UnlockAchievement ("MapOneAllStarsCollected");
	}

	public void MapTwoAllStarsCollectedUnlock(){
		UnlockAchievement ("MapTwoAllStarsCollected");
	}

	public void MapThreeAllStarsCollectedUnlock(){
		UnlockAchievement ("MapThreeAllStarsCollected");
	}

	public void MapFourAllStarsCollectedUnlock(){
		UnlockAchievement ("MapFourAllStarsCollected");
	}

	public void All60LevelThreeStarsUnlock(){
		UnlockAchievement ("All60LevelThreeStars");
	}
}
