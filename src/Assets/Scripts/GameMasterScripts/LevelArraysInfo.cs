/*
 * Keeps the fixed per-level tables (level layout, mission, mission type, and the two- and
 * three-star score thresholds) and the player's saved best score for each level. All of them are
 * lined up by a zero-based level index, so entry i of every table describes the same level. A
 * single shared instance is reached through LAI. Awake loads the saved scores from PlayerPrefs,
 * Start records the current level's score before play, and SetCurrentLevelScore later saves a
 * higher one. Star counts and weapon unlock tiers are not stored: they are worked out on request
 * by comparing saved values against these tables.
 */
using UnityEngine;

//This class handles the storage of the different aspects of each level in indexed arrays.
//All levels to each of their properties like mission, difficulty, location, etc. can be cross referenced by their index using this script
public class LevelArraysInfo : MonoBehaviour {

	/// <summary>
	/// Shared instance used by other scripts, assigned by the first object whose Awake runs.
	/// </summary>
	public static LevelArraysInfo LAI;

	int TotalAmountOfLevelStarsRevealed = 0;

	int CurrentLevelHighScoreAtStart;
	
	int[] LevelsIndexOrder= new int[]{ 1,2,3,1,2,4,3,6,4,1,12,7,11,10,14,3,7,2,6,9,4,10,5,7,2,13,11,9,10,14,1,3,4,6,9,10,11,7,8,10,5,7,8,11,14,9,3,4,6,5,11,8,9,11,2,10,14,14,14,14 };
	
	int[] MissionsIndexOrder = new int[]{1,1,1,2,2,1,2,1,2,3,1,1,1,1,1,3,2,3,2,1,3,2,2,3,4,1,2,2,3,2,4,4,4,3,3,4,3,4,2,5,3,5,3,4,3,4,6,5,4,4,5,4,5,6,6,6,4,5,6,7};
	
	int[] MissionTypesIndexOrder = new int[]{1,1,2,2,1,1,2,1,2,3,1,1,2,1,4,1,2,1,2,3,2,3,1,2,1,1,3,2,1,4,1,1,2,3,1,1,3,2,2,3,1,3,2,3,4,2,1,2,3,1,1,2,3,2,1,3,4,4,4,4};
	
	/// <summary>
	/// Despite the name, holds each level's best score, not a star count; stars are derived from it
	/// in GetStarsRevealedByLevelIndex.
	/// </summary>
	int[] StarsEarnedInLevels = new int[60];
	
	/// <summary>
	/// Score a level needs for two stars; ThirdStarLimits holds the three-star score for the same
	/// index.
	/// </summary>
	int[] SecondStarLimits      = new int[]{800,1600,1900,2400,2400,3000,3400,4600,3500,4400,1200,4600,3800,5000,11500,5700,4800,5000,5000,5600,6200,6200,3200,5800,7200,3700,5000,4000,5800,6600,6200,7300,8000,8800,8300,10000,8000,9000,9000,7000,5500,9000,9500,9000,3000,11000,9500,9000,9000,9500,9500,10000,6500,9000,5000,5000,5000,5000,5000,37500};
	int[] ThirdStarLimits 		= new int[]{1000,2600,2600,3600,3200,3800,4200,5600,4600,5600,1500,5600,5000,6500,13500,6700,6800,6200,6500,6800,7600,7600,4000,7500,8600,4500,6400,6000,7600,8600,8200,9300,10800,13000,12500,14500,10000,12500,12500,9000,8000,12000,12500,12500,4500,13500,12000,12000,12000,11500,12500,14000,8000,12000,14000,7500,7500,7500,7500,45000};

	int[] VSLevelOptions = new int[]{1,2,3,4,5,6,7,8,9,10,11,12};


	/// <summary>
	/// Entry i is the last-unlocked-level value that unlocks weapon i % 4 (Scimitar, BroadSword,
	/// Axe, TwinBlade in that order) at upgrade tier i / 4 + 1; for example entry 5 (26) gives
	/// BroadSword tier 2.
	/// </summary>
	int[] WeaponsUnlockedAtLevel = new int[]{0,2,7,16,21,26,31,36,41,46,51,56};

	void Awake () {
		
		if (LAI != null) {
			Destroy(this);
		} else {
			LAI = this;
		}

		// On first run a zeroed sixty-entry array is saved and read back, so later reads of the
		// key find a full array.
		if (PlayerPrefs.HasKey ("StarsEarnedInLevels")) {
			StarsEarnedInLevels= PlayerPrefsX.GetIntArray ("StarsEarnedInLevels");
		} else {
			PlayerPrefsX.SetIntArray("StarsEarnedInLevels", new int[60]);
			StarsEarnedInLevels= PlayerPrefsX.GetIntArray ("StarsEarnedInLevels");
		}
		
	}

	// Use this for initialization
	void Start () {
		if (GameMaster.GM) {
			// Best score the current level had before this play; SetCurrentLevelScore only saves
			// scores above it.
			CurrentLevelHighScoreAtStart = StarsEarnedInLevels [GameMaster.GM.GetCurrentLevelIndex ()];
		}
	}

	/// <summary>
	/// Sets the saved flag when the given level matches any unlock value; this method never clears
	/// it.
	/// </summary>
	public void CheckForNewWeaponMessageActivation(int levelUnlockedJustNow){
		for (int i=0; i<WeaponsUnlockedAtLevel.Length; i++) {
			if(levelUnlockedJustNow==WeaponsUnlockedAtLevel[i]){
				PlayerPrefsX.SetBool("NewWeaponMessageVisible", true);
			}
		}
	}

	public bool GetWeaponsUnlockedByWeaponIndex(int weaponIndex){
		// PlayerPrefs.GetInt returns 0 for a missing key, so weapon 0 (unlock value 0) counts as
		// unlocked from the start.
		if (WeaponsUnlockedAtLevel [weaponIndex] <= PlayerPrefs.GetInt("LastLevelUnlocked")) {
			return true;
		} else {
			return false;
		}
		
	}

	public int[] GetWeaponsUnlockedAtLevelArray (){
		return WeaponsUnlockedAtLevel;
	}

	public string GetNameOfWeaponWithLatestUpgrade(){
		int index = 0;
		// Keeps the last matching entry; with no match index stays 0 and the result is Scimitar.
		// Example: last unlocked level 21 matches entry 4, giving Scimitar.
		for (int i=0; i<WeaponsUnlockedAtLevel.Length; i++) {
			if(PlayerPrefs.GetInt ("LastLevelUnlocked")==WeaponsUnlockedAtLevel[i]){
				index=i;
			}
		}
		if(index==0||index==4||index==8){
			return "Scimitar";
		} else if(index==1||index==5||index==9){
			return "BroadSword";
		} else if(index==2||index==6||index==10){
			return "Axe";
		} else if(index==3||index==7||index==11){
			return "TwinBlade";
		} else {
			return "Scimitar";
		}
	}

	/// <summary>
	/// Tier comes from the two later unlock entries for that weapon: Scimitar uses 4 and 8,
	/// BroadSword 5 and 9, and so on. Example: last unlocked level 30 gives Axe tier 1 (entry 6 is
	/// 31) and BroadSword tier 2 (entry 5 is 26). Unknown names return 0.
	/// </summary>
	public int GetWeaponUpgradeLevelByName(string weaponName){
		if (weaponName == "Scimitar") {
			if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [8]) {
				return 3;
			} else if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [4]) {
				return 2;
			} else {
				return 1;
			}
		} else if (weaponName == "BroadSword") {
			if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [9]) {
				return 3;
			} else if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [5]) {
				return 2;
			} else {
				return 1;
			}
		} else if (weaponName == "Axe") {
			if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [10]) {
				return 3;
			} else if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [6]) {
				return 2;
			} else {
				return 1;
			}
		}  else if (weaponName == "TwinBlade") {
			if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [11]) {
				return 3;
			} else if (PlayerPrefs.GetInt ("LastLevelUnlocked") >= WeaponsUnlockedAtLevel [7]) {
				return 2;
			} else {
				return 1;
			}
		} else {
			return 0;
		}
	}

	public int GetLevelAmount(){
		return LevelsIndexOrder.Length;
	}

	public void SetCurrentLevelScore (int score) {
		if (CurrentLevelHighScoreAtStart < score) {
			// Rereads the saved array so the write starts from the stored scores rather than the
			// in-memory copy.
			StarsEarnedInLevels= PlayerPrefsX.GetIntArray ("StarsEarnedInLevels");
			StarsEarnedInLevels [GameMaster.GM.GetCurrentLevelIndex()] = score;
			PlayerPrefsX.SetIntArray ("StarsEarnedInLevels", StarsEarnedInLevels);
			// TotalXP is the sum of all saved best scores, recomputed after each improvement.
			int totalScore=0;
			for (int i=0; i<StarsEarnedInLevels.Length; i++) {
				totalScore+=StarsEarnedInLevels[i];
			}
			PlayerPrefs.SetInt("TotalXP", totalScore);
		}
	}
	
	public int GetCurrentLevelHighScoreAtStart(){
		return CurrentLevelHighScoreAtStart;
	}


	public int GetStarsRevealedByLevelIndex(int index){
		int starsRevealed = 0;
		// Compares the saved score against the thresholds from highest down. Example for index 0
		// (limits 800 and 1000): 1000 gives 3 stars, 900 gives 2, any positive score below 800
		// gives 1, and 0 gives none.
		if (StarsEarnedInLevels [index] >= ThirdStarLimits [index]) {
			starsRevealed = 3;
		}else if (StarsEarnedInLevels [index] >= SecondStarLimits [index]) {
			starsRevealed = 2;
		}else if (StarsEarnedInLevels [index] > 0) {
			starsRevealed = 1;
		}
		
		return starsRevealed;
	}

	/// <summary>
	/// Sets indices 1–14 to their three-star score, zeroes index 0, saves, and reloads the current
	/// scene so every script reads the new scores. Because index 0 stays at zero,
	/// AreAllStarsRevealedOnFirstMap still returns false until that level reaches three stars.
	/// </summary>
	public void RevealStarsToTestMapOneAchievement(){
			for (int i = 0; i < 15; i++) {
			if(i==0){
				StarsEarnedInLevels[i] = 0;
			}else{
				StarsEarnedInLevels[i] = GetThirdStarLimitByIndex(i);
			}
		}	
		PlayerPrefsX.SetIntArray ("StarsEarnedInLevels", StarsEarnedInLevels);
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Same as the first-map version for indices 15–29, with index 15 left at zero.
	/// </summary>
	public void RevealStarsToTestMapTwoAchievement(){
		for (int i = 15; i < 30; i++) {
			if(i==15){
				StarsEarnedInLevels[i] = 0;
			}else{
				StarsEarnedInLevels[i] = GetThirdStarLimitByIndex(i);
			}
		}	
		PlayerPrefsX.SetIntArray ("StarsEarnedInLevels", StarsEarnedInLevels);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void RevealStarsToTestMapThreeAchievement(){
		for (int i = 30; i < 45; i++) {
			if(i==30){
				StarsEarnedInLevels[i] = 0;
			}else{
				StarsEarnedInLevels[i] = GetThirdStarLimitByIndex(i);
			}
		}	
		PlayerPrefsX.SetIntArray ("StarsEarnedInLevels", StarsEarnedInLevels);
		Application.LoadLevel(Application.loadedLevel);
	}

	public void RevealStarsToTestMapFourAchievement(){
		for (int i = 45; i < 60; i++) {
			if(i==45){
				StarsEarnedInLevels[i] = 0;
			}else{
				StarsEarnedInLevels[i] = GetThirdStarLimitByIndex(i);
			}
		}	
		PlayerPrefsX.SetIntArray ("StarsEarnedInLevels", StarsEarnedInLevels);
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Each map spans fifteen consecutive indices: 0–14, 15–29, 30–44 and 45–59. Returns true only
	/// if every level in the range has three stars.
	/// </summary>
	public bool AreAllStarsRevealedOnFirstMap(){
		bool allStarsRevealed=true;
		for (int i=0; i<15; i++) {
			if(GetStarsRevealedByLevelIndex(i)<3)
			{
				allStarsRevealed=false;
			}
		}
		return allStarsRevealed;
	}

	public bool AreAllStarsRevealedOnSecondMap(){
		bool allStarsRevealed=true;
		for (int i=15; i<30; i++) {
			if(GetStarsRevealedByLevelIndex(i)<3)
			{
				allStarsRevealed=false;
			}
		}
		return allStarsRevealed;
	}

	public bool AreAllStarsRevealedOnThirdMap(){
		bool allStarsRevealed=true;
		for (int i=30; i<45; i++) {
			if(GetStarsRevealedByLevelIndex(i)<3)
			{
				allStarsRevealed=false;
			}
		}
		return allStarsRevealed;
	}

	public bool AreAllStarsRevealedOnFourthMap(){
		bool allStarsRevealed=true;
		for (int i=45; i<60; i++) {
			if(GetStarsRevealedByLevelIndex(i)<3)
			{
				allStarsRevealed=false;
			}
		}
		return allStarsRevealed;
	}

	public bool AreAllStarsRevealedOnAll60Maps(){
		bool allStarsRevealed=true;
		for (int i=0; i<60; i++) {
			if(GetStarsRevealedByLevelIndex(i)<3)
			{
				allStarsRevealed=false;
			}
		}
		return allStarsRevealed;
	}

	public int[] GetVSLevelOptions(){
		return VSLevelOptions;
	}
	
	public int GetVSLevelOptionsMemberByIndex(int index){
		return VSLevelOptions [index];
	}
	
	/// <summary>
	/// These getters return the arrays themselves, so a caller that changes an element alters the
	/// shared table.
	/// </summary>
	public int[] GetLevelsIndexOrder(){
		return LevelsIndexOrder;
	}

	public int[] GetMissionsIndexOrder(){
		return MissionsIndexOrder;
	}

	public int[] GetMissionTypesIndexOrder(){
		return MissionTypesIndexOrder;
	}

	/// <summary>
	/// Index is zero-based; a button for level N reads index N - 1.
	/// </summary>
	public int GetLevelByIndex(int index){
		return LevelsIndexOrder [index];
	}
	
	public int GetMissionByIndex(int index){
		return MissionsIndexOrder [index];
	}
	
	public int  GetMissionTypeByIndex(int index){
		return MissionTypesIndexOrder [index];
	}

	public int GetSecondStarLimitByIndex(int index){
		return SecondStarLimits[index];
	}

	public int GetThirdStarLimitByIndex(int index){
		return ThirdStarLimits[index];
	}
}
