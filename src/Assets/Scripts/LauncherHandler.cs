/*
 * Holds the scene's launchers behind the static LH reference. At start, when GameMaster allows
 * launchers, it switches the barrel, box and chest launchers, and where they apply the skull and
 * fireball launchers, to automatic mode. It also mutes collectable sounds when sound effects are
 * turned off. Other code calls its helpers to pass level spawn limits to the listed launchers and
 * to place effects or fireball volleys.
 */
using UnityEngine;

public class LauncherHandler : MonoBehaviour {

	public static LauncherHandler LH;

	// vars for automatic Launchers
	public LevelObjectLauncher BarrelLauncher;
	public LevelObjectLauncher BoxLauncher;
	public LevelObjectLauncher ChestLauncher;
	
	// launcher that only gets instantiated, doesnt behave pseudo automatic, but still, the Empty GameObject is here
	public LevelObjectLauncher ArrowLauncher;
	public LevelObjectLauncher CollectablesLauncher;
	public LevelObjectLauncher SkullsLauncher;
	public LevelObjectLauncher FireBallsLauncher;

	// visual effects:
	public LevelObjectLauncher SparkLauncher;
	public LevelObjectLauncher HitEffectLauncher;
	public LevelObjectLauncher ElectricityLauncher;
	public LevelObjectLauncher HitParticleLauncher;

	public LevelObjectLauncher[] Launchers;

	/// <summary>
	/// A second instance removes only its own component, keeping the first one as LH.
	/// </summary>
	void Awake () {
		if(LH != null) {
			Destroy(this);
		} else {
			LH = this;
		}

	}

	void Start () {

		SetStartVars();

	}

	void SetStartVars () {

		if(GameMaster.GM.GetLaunchersEnabled()) {
		// setting the initial wave of when to spawn stuff
			BarrelLauncher.SetIsAutomatic(true, 1f);
			BoxLauncher.SetIsAutomatic(true, 1f);
			ChestLauncher.SetIsAutomatic(true, 1f);

			// Skulls spawn automatically only in mission type 3 outside vs.
			if(GameMaster.GM.GetMissionType() == 3 && GameMaster.GM.GetGameMode() != "vs") {
				SkullsLauncher.SetIsAutomatic(true, 1f);
			}
			
			FireBallsLauncher.SetIsAutomatic(GameMaster.GM.GetFireBallsActivated(), 1f);
		}

		// Only a stored off setting mutes; with no key the sounds keep their volume. Only the
		// AudioSources on the collectables launcher's own GameObject are set to zero.
		if(PlayerPrefs.HasKey("SoundFXOn")) {
			if(!PlayerPrefsX.GetBool("SoundFXOn")) {
				AudioSource[] AudioSourcesToMute = CollectablesLauncher.GetComponents<AudioSource>();

				foreach(AudioSource Source in AudioSourcesToMute) {
					Source.volume = 0f;
				}
			}
		}

	}

	/// <summary>
	/// Applies to each entry of Launchers, which need not match the named fields.
	/// </summary>
	public void SetLevelSpecificObjects(GameObject SpawnLimitL, GameObject SpawnLimitR) {

		for (int i = 0; i < Launchers.Length; i ++ ){
			Launchers[i].SetSpawnLimits(SpawnLimitL, SpawnLimitR);
		}
	}
	
	/// <summary>
	/// 2D positions are sent with z = 0.
	/// </summary>
	public void PlaceSparkAt(Vector2 Pos) {
		Vector3 PosToSend = new Vector3(Pos.x, Pos.y, 0f);
		SparkLauncher.LaunchNextProjectile(PosToSend, false, "Default", 1f);
	}
	
	public void PlaceHitEffectAt(Vector2 Pos, float EffectScale = 1f) {
		Vector3 PosToSend = new Vector3(Pos.x, Pos.y, 0f);
		HitEffectLauncher.LaunchNextProjectile(PosToSend, false, "Default", EffectScale);
	}

	public void PlaceElectricityFXAt(Vector2 Pos, float EffectScale = 2.5f) {
		Vector3 PosToSend = new Vector3(Pos.x, Pos.y, 0f);
		ElectricityLauncher.LaunchNextProjectile(PosToSend, false, "Default", EffectScale);
	}

	/// <summary>
	/// Launches one fireball per count at the origin with the flag set; a count of zero or less
	/// launches none.
	/// </summary>
	public void LaunchVolleyOfFireBalls(int amountOfFireBalls) {

		for (int i = 0; i < amountOfFireBalls; i ++ ){
			FireBallsLauncher.LaunchNextProjectile(Vector3.zero, true, "Default", 1f);
		}

	}

}
