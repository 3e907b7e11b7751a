/*
 * Tracks the level score and animates it on screen. AddScore raises the true total at once, and
 * Update counts the displayed number up toward it using real time, so counting continues while
 * Time.timeScale is changed. UnloadStarsAtLevelEnd switches Update into a count-down that drains
 * the display to zero in about 3.5 seconds. During the count-down a second text counts up, stars
 * appear as limits from LevelArraysInfo are crossed, and high-score effects fire once. Start sets
 * the stars already earned and the new-weapon markers from level data and PlayerPrefs.
 */
using UnityEngine;

public class ScoreUI : MonoBehaviour
{
	/// <summary>
	/// The first instance to wake becomes SUI; later ones remove only this component.
	/// </summary>
	public static ScoreUI SUI;
	
	/// <summary>
	/// Sets the count-up speed; at 30 fps one frame adds ceil(500 × 0.033) = 17.
	/// </summary>
	private int ScorePerSecond = 500;

	/// <summary>
	/// The true total, raised at once by AddScore. ScoreVisible is the number on screen: it trails
	/// this total during play, then counts down from it at level end.
	/// </summary>
	private int ScoreDuringLevel;
	public float OnePlayerUIPositionFromUp;
	public tk2dTextMesh ScoreText;
	public tk2dTextMesh MissionEndScoreText; // shown after all stars get unloaeded
	public tk2dTextMesh HighScoreText;
	public GameObject NewWeaponUnlockedObject;
	private int ScoreVisible;
	private ScaleUpEffect ScaleUpEffectScript;
	
	public ParticleSystem StarFlowParticleSystem;
	public ParticleSystem BehindStarParticleSystem;

	/// <summary>
	/// Real-time frame delta, unaffected by Time.timeScale.
	/// </summary>
	private float PreviousFrameTimeReal;
	private float DeltaTimeReal;

	// after level is over, you gradually remove the gathered starts with celebrative FX
	private bool StarsBeingUnloaded;
	/// <summary>
	/// Together these two flags pick the Update mode. With neither set, Update counts up; with only
	/// StarsBeingUnloaded set, it counts down; once both are set, counting stops.
	/// </summary>
	private bool StarsAreUnloaded;
	
	public GameObject StarFlowTarget;
	public GameObject ObjectToMoveTargetTo;

	private AudioSource StarFlowAudio;

	public GameObject FirstStar;
	public GameObject SecondStar;
	public GameObject ThirdStar;
	
	/// <summary>
	/// Starts at the saved star count for this level and rises as the count-down passes each limit,
	/// so a star earned earlier is not revealed again.
	/// </summary>
	private int StarsVisible;
	
	public GameObject UnloadShine;
	/// <summary>
	/// Up to 2 × the original scale is added, so the shine ends near three times its size.
	/// </summary>
	private float UnloadShineMaxAddedScale = 2;
	private Vector3 UnloadShineOriginalScale;
	
	private int PreviousHighScore;
	public ParticleSystem HighScoreParticles;
	public GameObject HighScoreShine;
	private bool NewHighScoreFXDone;
	
	public GameObject[] NewWeaponScimitars;
	public GameObject[] NewWeaponBroadSwords;
	public GameObject[] NewWeaponAxes;
	public GameObject[] NewWeaponTwinBlades;
	
	public GameObject HowToGainPointsTip;
	
	void Awake ()
	{
		// Every effect and new-weapon marker is switched off here, so Start can turn on only the
		// ones that apply.
		if (SUI != null)
		{
			Destroy (this);
		}
		else
		{
			SUI = this;
		}
		
		StarFlowAudio = GetComponent<AudioSource>();
		
		StarFlowParticleSystem.gameObject.SetActive(false);
		BehindStarParticleSystem.enableEmission = false;
		BehindStarParticleSystem.gameObject.SetActive(false);
		
		HighScoreShine.SetActive(false);
		HighScoreParticles.enableEmission = false;
		HighScoreParticles.gameObject.SetActive(false);
		
		MissionEndScoreText.gameObject.SetActive(false);
		
		UnloadShine.SetActive(false);
		UnloadShineOriginalScale = UnloadShine.transform.localScale;
		
		// setting new unlocked weapon signals to deactivated
		for (int i = 0; i < NewWeaponScimitars.Length; i++) {
			NewWeaponScimitars[i].SetActive(false);
		}
		
		for (int i = 0; i < NewWeaponBroadSwords.Length; i++) {
			NewWeaponBroadSwords[i].SetActive(false);
		}

		for (int i = 0; i < NewWeaponAxes.Length; i++) {
			NewWeaponAxes[i].SetActive(false);
		}
		
		for (int i = 0; i < NewWeaponTwinBlades.Length; i++) {
			NewWeaponTwinBlades[i].SetActive(false);
		}
		
		NewWeaponUnlockedObject.SetActive(false);

		HowToGainPointsTip.SetActive(false);
	}

	void Start () 
	{
		ScaleUpEffectScript = GetComponent<ScaleUpEffect>();

		ScoreDuringLevel = 0;
		
		// reposition the UI if in 1 player mode
		if (GameMaster.GM.GetGameMode() == "1p") {
			GetComponent<UIPositionOnScreen>().SetNewValue(OnePlayerUIPositionFromUp);
		}
		
		ScoreText.text = "" + ScoreDuringLevel;

		// The high score at level start is kept, so the new-high-score check compares against it
		// rather than against this run.
		PreviousHighScore = LevelArraysInfo.LAI.GetCurrentLevelHighScoreAtStart();
		HighScoreText.text = "HIGH SCORE:\n" + PreviousHighScore;
			
		StarsVisible = LevelArraysInfo.LAI.GetStarsRevealedByLevelIndex(GameMaster.GM.GetCurrentLevelIndex());
		
		// Saved stars are shown only when the level already has a high score above 0.
		if (PreviousHighScore > 0) {
			
			FirstStar.SetActive(true);
			
			if (StarsVisible > 1) {
		
				SecondStar.SetActive(true);
			}

			if (StarsVisible > 2) {
				
				ThirdStar.SetActive(true);
			}			
		}
		
		// check if a new weapon has been unlocked at this level
		int[] WeaponsUnlockedAtLevelArray = LevelArraysInfo.LAI.GetWeaponsUnlockedAtLevelArray();
		
		// Entries map by index: i % 4 picks the weapon (scimitar, broad sword, axe, twin blade)
		// and i / 4 picks the marker slot. So i = 5 lights NewWeaponBroadSwords[1], and indices
		// past 11 show nothing.
		for (int i = 0; i < WeaponsUnlockedAtLevelArray.Length; i++) {
			
			// An entry matches when it equals the current level index + 2 and the saved
			// LastLevelUnlocked is at most index + 1. At level index 3, that means an entry of 5
			// and a saved value of 4 or less.
			if ((GameMaster.GM.GetCurrentLevelIndex() + 2) == WeaponsUnlockedAtLevelArray[i] && (GameMaster.GM.GetCurrentLevelIndex()+1) >= PlayerPrefs.GetInt("LastLevelUnlocked")) {
			
				// Scimitar level
				if (i == 0 || i == 4 || i == 8) {

					int LevelIndex = 0;

					if (i == 4) { LevelIndex = 1; }
					else if (i == 8) { LevelIndex = 2; }

					NewWeaponScimitars[LevelIndex].SetActive(true);
					NewWeaponUnlockedObject.SetActive(true);
				}
				// BroadSword level
				else if (i == 1 || i == 5 || i == 9) {
					
					int LevelIndex = 0;
					
					if (i == 5) { LevelIndex = 1; }
					else if (i == 9) { LevelIndex = 2; }
					
					NewWeaponBroadSwords[LevelIndex].SetActive(true);
					NewWeaponUnlockedObject.SetActive(true);
				}
				// Axe level
				else if (i == 2 || i == 6 || i == 10) {
					
					int LevelIndex = 0;
					
					if (i == 6) { LevelIndex = 1; }
					else if (i == 10) { LevelIndex = 2; }
					
					NewWeaponAxes[LevelIndex].SetActive(true);
					NewWeaponUnlockedObject.SetActive(true);
				}
				// TwinBlade level
				else if (i == 3 || i == 7 || i == 11) {	
					
					int LevelIndex = 0;
					
					if (i == 7) { LevelIndex = 1; }
					else if (i == 11) { LevelIndex = 2; }
					
					NewWeaponTwinBlades[LevelIndex].SetActive(true);
					NewWeaponUnlockedObject.SetActive(true);
				}
			}
		}
	}

	void Update ()
	{
		// Runs before either mode every frame, so both modes use this frame's DeltaTimeReal.
		HandleFrameTimeWithRealtime();
		
		// normal scene here - not star unloading state
		if (!StarsBeingUnloaded && !StarsAreUnloaded) {
			AddScoreGraduallyIfNeeded();
		}
		// unload process ongoing
		else if (!StarsAreUnloaded) {
			UnloadScoreGradually();
		}
	}
	
	private void AddScoreGraduallyIfNeeded()
	{
		// The clamp stops overshoot, which also covers the first frame, whose delta spans all the
		// time since startup.
		if (ScoreVisible < ScoreDuringLevel) {
			
			ScoreVisible += Mathf.CeilToInt(ScorePerSecond * DeltaTimeReal);

			if (ScoreVisible > ScoreDuringLevel) {
				ScoreVisible = ScoreDuringLevel;
			}
			
			ScoreText.text = "" + ScoreVisible;
		}
	}
	
	// reduce score from high to low 
	void UnloadScoreGradually()
	{
		if (ScoreVisible > 0) {
			
			// The rate is the total divided by 3.5, so the unload lasts about 3.5 s whatever the
			// score. With 7000 points at 30 fps, each frame removes ceil(2000 × 0.033) = 67.
			float DivideBySeconds = 3.5f;
			
			float ReduceScorePerSecond = (ScoreDuringLevel / DivideBySeconds);
			
			ScoreVisible -= Mathf.CeilToInt(ReduceScorePerSecond * DeltaTimeReal);
			
			// This holds while ScoreVisible is still positive after the subtraction. Shine scale =
			// original × (1 + removed fraction × 2), so halfway through it is twice the original.
			if ((ScoreDuringLevel - ScoreVisible) < ScoreDuringLevel * 1.0f) {
				UnloadShine.transform.localScale = UnloadShineOriginalScale + UnloadShineOriginalScale * (((ScoreDuringLevel - (ScoreVisible*1.0f)) / ScoreDuringLevel) * UnloadShineMaxAddedScale);
			}
		}
		else {

			// Reached on the frame after the count hits 0, or at once when the level total is 0,
			// so the shine formula above never divides by zero. Setting StarsAreUnloaded ends all
			// counting in Update.
			ScoreVisible = 0;
			StarsAreUnloaded = true;
			
			StarFlowParticleSystem.enableEmission = false;
			
			MissionEndScoreText.GetComponent<ScaleUpEffect>().StartScaleEffect();
			
			BehindStarParticleSystem.gameObject.SetActive(true);
			BehindStarParticleSystem.enableEmission = true;
			
			// tip that doing less mistakes and killing more enemies gives more points
			if (StarsVisible < 3) {
				// The tip is shown only when fewer than three stars were earned.
				HowToGainPointsTip.SetActive(true);
				HowToGainPointsTip.GetComponent<ScaleUpEffect>().StartScaleEffect();
			}
		}
		
		// fail safe, just in case
		if (ScoreVisible < 0) {
			ScoreVisible = 0;
		}
		
		ScoreText.text = "" + ScoreVisible;
		
		// The end text shows the amount counted down so far, which rises to the full total.
		MissionEndScoreText.text = "" + (ScoreDuringLevel - ScoreVisible);
		
		// if a new high score is available during this level
		if ((ScoreDuringLevel - ScoreVisible) > PreviousHighScore) {

			// The effects start once, when the counted amount first passes the previous high
			// score; the text keeps updating after that.
			if (!NewHighScoreFXDone) {
				HighScoreText.GetComponentInParent<ScaleUpEffect>().StartScaleEffect();
				HighScoreText.GetComponentInParent<PingPongScaleWithRealTime>().enabled = true;
				
				HighScoreShine.SetActive(true);
				
				HighScoreParticles.gameObject.SetActive(true);
				HighScoreParticles.enableEmission = true;
				
				NewHighScoreFXDone = true;
			}
			
			HighScoreText.text = "NEW HIGH SCORE:\n" + (ScoreDuringLevel - ScoreVisible);
		}
		
		// star is being revealed!
		if (StarsVisible < 1) {
			
			// With no star yet, the first star appears on the first count-down frame regardless of
			// score.
			FirstStar.GetComponentInParent<AudioSource>().Play();
			
			FirstStar.SetActive(true);
			FirstStar.GetComponentInParent<ScaleUpEffect>().ActivateRelatedPingPongRealTimeAfterScaleEffect();
			FirstStar.GetComponentInParent<ScaleUpEffect>().StartScaleEffect();
			StarsVisible = 1;
		}
		
		// A large frame step can pass both limits in one frame, which reveals the second and third
		// stars together.
		if ((ScoreDuringLevel - ScoreVisible) >= LevelArraysInfo.LAI.GetSecondStarLimitByIndex(GameMaster.GM.GetCurrentLevelIndex()) && StarsVisible < 2) {
			
			SecondStar.GetComponentInParent<AudioSource>().Play();
			
			SecondStar.SetActive(true);
			SecondStar.GetComponentInParent<ScaleUpEffect>().ActivateRelatedPingPongRealTimeAfterScaleEffect();
			SecondStar.GetComponentInParent<ScaleUpEffect>().StartScaleEffect();
			StarsVisible = 2;
		}
		
		if ((ScoreDuringLevel - ScoreVisible) >= LevelArraysInfo.LAI.GetThirdStarLimitByIndex(GameMaster.GM.GetCurrentLevelIndex()) && StarsVisible < 3) {
			
			ThirdStar.GetComponentInParent<AudioSource>().Play();
			
			ThirdStar.SetActive(true);
			ThirdStar.GetComponentInParent<ScaleUpEffect>().ActivateRelatedPingPongRealTimeAfterScaleEffect();
			ThirdStar.GetComponentInParent<ScaleUpEffect>().StartScaleEffect();
			StarsVisible = 3;
		}
	}
	
	void HandleFrameTimeWithRealtime()
	{
		// PreviousFrameTimeReal starts at 0, so the first delta is the whole time since startup.
		float t = Time.realtimeSinceStartup;
		DeltaTimeReal = t - PreviousFrameTimeReal;
		PreviousFrameTimeReal = t;
	}
	
	public int GetScoreDuringLevel(){return ScoreDuringLevel;}
	
	public void AddScore(int addedScore, Vector3 scoreSourcePosition, bool useParticles = true)
	{
		// The total rises at once and the display catches up in Update. useParticles controls only
		// the star flow toward the UI.
		ScoreDuringLevel += addedScore;
		
		ScaleUpEffectScript.StartScaleEffect();
		
		if (useParticles) {
			StarFlow.SF.StartStarFlowToScoreUI(scoreSourcePosition, addedScore);
		}
	}
	
	public void UnloadStarsAtLevelEnd()
	{
		// Starts the count-down. ScoreVisible jumps to the full total, which skips any count-up
		// still pending, and the star flow target moves to ObjectToMoveTargetTo.
		StarFlowParticleSystem.gameObject.SetActive(true);
		
		UnloadShine.SetActive(true);
		
		StarFlowTarget.transform.position = ObjectToMoveTargetTo.transform.position;
		
		MissionEndScoreText.gameObject.SetActive(true);
		MissionEndScoreText.text = "" + 0;
		
		StarsBeingUnloaded = true;
		
		ScoreVisible = ScoreDuringLevel;
		ScoreText.text = "" + ScoreDuringLevel;
		
		GetComponent<ScaleUpEffect>().StartScaleEffect();
		
		StarFlowAudio.Play();
	}
}
