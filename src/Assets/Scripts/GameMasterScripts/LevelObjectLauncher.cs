/*
 * Pools this object's children as launchable objects. SetStartVars collects every child into
 * Projectiles, tells each tagged component its slot index, and parks all of them off stage. A
 * launch activates the slot at ProjectileIndexToLaunch, places it (at a random x between the spawn
 * limits and y = 20 when randomized), and pushes it with a random force and spin.
 * DeactivateProjectile returns a slot to the pool. Slots are walked round-robin, either by Update
 * in automatic mode once the game has started, or by callers of LaunchNextProjectile.
 * SetSpawnLimits must be called before any randomized launch.
 */
using UnityEngine;

//This class handles all level object and enemy spawning.
//The explicit member of this class is to shoot objects and enemies from one point on the stage outward
public class LevelObjectLauncher : MonoBehaviour {
	
	GameObject LevelSpawnLimitLeft;
	GameObject LevelSpawnLimitRight;
	
	Vector3 TargetPosition = new Vector3(0f,0f,0f);
	float TargetPositionVariationX = 10f;
	/// <summary>
	/// Parallel to Projectiles: slot i tells whether child i is currently launched.
	/// </summary>
	GameObject[] Projectiles;
	bool[] ProjectilesActivated;
	
	float LaunchCounterMax = 8f;
	float LaunchCounterMin = 3f;
	int AddedLaunchCounterFrequencyFireBallsMax = 12;
	/// <summary>
	/// Seconds left before the next automatic launch, redrawn between LaunchCounterMin and
	/// LaunchCounterMax after each launch.
	/// </summary>
	float LaunchCounter;
	int ProjectileIndexToLaunch = 0;
	uint AmountOfProjectilesActive = 0;
	
	Vector3 ProjectileInactivePosition = new Vector3(1000f,1000f,0f);
	
	bool IsAutomatic = false;
	float AutomaticProjectileScale = 1f;
	// Use this for initialization
	void Start () {
		SetStartVars();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameMaster.GM && IsAutomatic && GameMaster.GM.GetGameStarted()) {
			LaunchCounterHandler();
		}
	}
	
	void SetStartVars(){
		// Parked position far from the stage, keeping the launcher's z.
		ProjectileInactivePosition = new Vector3 (1000f, 1000f, this.transform.position.z);
		TargetPosition=new Vector3 (0f, 0f, this.transform.position.z);
		LaunchCounter = Random.Range(LaunchCounterMin,LaunchCounterMax);
		Projectiles = new GameObject [this.transform.childCount];
		ProjectilesActivated = new bool [this.transform.childCount];
		
		int i = 0;
		foreach (Transform child in this.transform) {
			Projectiles[i]=child.gameObject;
			ProjectilesActivated[i]=false;
			// The index given here lets the child later call DeactivateProjectile with its own
			// slot.
			if(child.tag=="Collectable"){
				child.GetComponent<Collectable>().SetIndexInArray(i);
			}
			if(child.tag=="Breakable"){
				child.GetComponent<Breakable>().SetIndexInArray(i);
			}else if(child.tag=="Enemy"){
				child.GetComponent<Enemy>().SetIndexInArray(i);
			}else if(child.tag=="Effect"){
				child.GetComponent<PlayOnceAnimEffect>().SetIndexInArray(i);
			}else if(child.tag=="FireBall"){
				child.GetComponent<FireBall>().SetIndexInArray(i);
				// Any fireball child changes the interval to 15–18 seconds; from level index 30 on
				// it shrinks linearly by (index - 29) / 30 * 12. Example: index 44 gives 9–12
				// seconds, index 59 gives 3–6.
				LaunchCounterMax = 6 + AddedLaunchCounterFrequencyFireBallsMax;
				LaunchCounterMin = 3 + AddedLaunchCounterFrequencyFireBallsMax;
				if(PlayerPrefs.GetInt ("CurrentLevelIndex")>(30-1)){
					LaunchCounterMax -= (PlayerPrefs.GetInt ("CurrentLevelIndex")-(30f-1f))/(60f/2f)*AddedLaunchCounterFrequencyFireBallsMax;
					LaunchCounterMin -= (PlayerPrefs.GetInt ("CurrentLevelIndex")-(30f-1f))/(60f/2f)*AddedLaunchCounterFrequencyFireBallsMax;
				}
			}else if(child.tag=="Arrow"){
				child.GetComponent<Arrow>().SetIndexInArray(i);
			}
			i++;
		}
		
		//Deactivate Projectiles
		for (int t=0;t<=Projectiles.Length-1;t++){
			DeactivateProjectile(Projectiles[t],t);
		}
	}
	
	public void SetSpawnLimits(GameObject LimitL, GameObject LimitR){
		LevelSpawnLimitLeft = LimitL;
		LevelSpawnLimitRight = LimitR;
	}
	
	public void SetIsAutomatic(bool Automate, float ProjectileScale=1f){
		IsAutomatic = Automate;
		AutomaticProjectileScale = ProjectileScale;
	}
	
	void LaunchCounterHandler(){
		// If the current slot is still in use, the counter is not reset, so the next frame tries
		// the following slot at once.
		if(LaunchCounter<=0f){
			if(ProjectilesActivated[ProjectileIndexToLaunch]==false){
				// The position passed here is replaced, because randomizing is on.
				LaunchProjectile(Projectiles[ProjectileIndexToLaunch], new Vector3(0f,0f,Projectiles[ProjectileIndexToLaunch].transform.position.z), true, AutomaticProjectileScale);
				LaunchCounter = Random.Range(LaunchCounterMin,LaunchCounterMax);
			}
			
			SetNextProjectileIndexToLaunch("Default");
		}else{
			LaunchCounter-=Time.deltaTime;
		}
	}
	
	public void LaunchSpecifiedEnemy(Vector3 LaunchPosition, EnemyType EnemyTypeScript, bool RandomizePosition=true){
		
	}
	
	public void LaunchNextProjectile(Vector3 LaunchPosition, bool RandomizePosition=true, string ProjectileName="Default", float ProjectileScale = 1f){
		if(ProjectileName=="Default"){
			if(ProjectilesActivated[ProjectileIndexToLaunch]==false){
				LaunchProjectile(Projectiles[ProjectileIndexToLaunch], LaunchPosition, RandomizePosition, ProjectileScale);
				LaunchCounter = Random.Range(LaunchCounterMin,LaunchCounterMax);
			}
			SetNextProjectileIndexToLaunch("Default");
		}else{
			// For a named launch, moves to the first inactive child with that name; if none exists
			// the index stays put and the name check below blocks the launch.
			if(Projectiles[ProjectileIndexToLaunch].name!=ProjectileName){
				SetNextProjectileIndexToLaunch(ProjectileName);
			}
			if(ProjectilesActivated[ProjectileIndexToLaunch]==false && Projectiles[ProjectileIndexToLaunch].name==ProjectileName){
				LaunchProjectile(Projectiles[ProjectileIndexToLaunch], LaunchPosition, RandomizePosition, ProjectileScale);
				LaunchCounter = Random.Range(LaunchCounterMin,LaunchCounterMax);
			}
			// The index is advanced after every call, whether or not anything launched.
			SetNextProjectileIndexToLaunch("Default");
		}
	}
	
	void SetNextProjectileIndexToLaunch(string ProjectileName="Default"){
		if(ProjectileName=="Default"){
			// Wraps to slot 0 after the last child.
			if(ProjectileIndexToLaunch+1>=Projectiles.Length){
				ProjectileIndexToLaunch = 0;
			}else {
				ProjectileIndexToLaunch++;
			}
		}else{
			for(int t=0;t<Projectiles.Length;t++){
				if(Projectiles[t].name==ProjectileName && ProjectilesActivated[t]==false){
					ProjectileIndexToLaunch = t;
					break;
				}
			}
		}
	}
	
	//Function part used in here to randomize a projectile's fall path and launch fall simulation
	void LaunchProjectile(GameObject CurrentProjectile, Vector3 LaunchPosition, bool RandomizePosition, float ProjectileScale){
		// Uses ProjectileIndexToLaunch as the slot, so callers must set it to the given object's
		// index first.
		ActivateProjectile(CurrentProjectile, ProjectileIndexToLaunch, ProjectileScale);
		
		float XOffset = Random.Range(-TargetPositionVariationX,TargetPositionVariationX);
		Vector2 LaunchForce = Vector2.zero;
		
		if(RandomizePosition){
			LaunchPosition = new Vector3(Random.Range(LevelSpawnLimitLeft.transform.position.x, LevelSpawnLimitRight.transform.position.x), 20f, this.transform.position.z);
		}
		
		CurrentProjectile.transform.position = LaunchPosition;
		if(CurrentProjectile.rigidbody2D){
			// Collectables scatter in any direction with up to 180 per axis, scaled by mass. Other
			// objects get a sideways push of XOffset times an integer from -25 to -6, plus a small
			// downward push. Example: XOffset 4, factor -10 and mass 1 give an x force of -40.
			if(CurrentProjectile.rigidbody2D.tag=="Collectable"){
				LaunchForce = new Vector2(Random.Range(-180f,180f),Random.Range(-180f,180f))*CurrentProjectile.rigidbody2D.mass;
			}else{
				LaunchForce = new Vector2(XOffset*Random.Range(-25,-5)*CurrentProjectile.rigidbody2D.mass,-5f);
				
			}
			CurrentProjectile.rigidbody2D.AddForce(LaunchForce);
			CurrentProjectile.rigidbody2D.AddTorque(Random.Range(-100,100));
		}
	}
	
	void ActivateProjectile(GameObject CurrentProjectile, int CurrentProjectileIndex, float ProjectileScale){
		// Enemies stay active objects while pooled and only have their position and physics
		// toggled; other objects are switched on and off.
		if(CurrentProjectile.tag!="Enemy"){
			CurrentProjectile.SetActive(true);
		}
		if(CurrentProjectile.rigidbody2D){
			CurrentProjectile.rigidbody2D.gravityScale = 1f;
			CurrentProjectile.collider2D.enabled = true;
		}
		ProjectilesActivated[CurrentProjectileIndex] = true;
		
		if(CurrentProjectile.tag=="Enemy"){
			// Re-arms a pooled enemy with a randomly chosen weapon on each launch.
			Enemy EnemyScript = CurrentProjectile.GetComponent<Enemy>();
			EnemyScript.GetWeaponWieldedByEnemyScript().Activate();
			EnemyScript.ChooseRandomWeapon();
			EnemyScript.GetWeaponWieldedByEnemyScript().ActivateWeaponTrail();
		}else if(CurrentProjectile.tag=="Effect"){
			CurrentProjectile.GetComponent<PlayOnceAnimEffect>().Activate(ProjectileScale);
		}
		AmountOfProjectilesActive++;
	}
	
	public void DeactivateProjectile(GameObject CurrentProjectile, int CurrentProjectileIndex){
		if(CurrentProjectile.rigidbody2D){
			CurrentProjectile.rigidbody2D.gravityScale = 0f;
			CurrentProjectile.collider2D.enabled = false;
			CurrentProjectile.rigidbody2D.velocity = Vector2.zero;
		}
		CurrentProjectile.transform.position = ProjectileInactivePosition;
		if(CurrentProjectile.tag!="Enemy"){
			CurrentProjectile.SetActive(false);
		}
		ProjectilesActivated[CurrentProjectileIndex] = false;
		// The count is unsigned, so this guard stops a deactivation of an unlaunched slot (as done
		// for every slot in SetStartVars) from wrapping around.
		if(AmountOfProjectilesActive>0){
			AmountOfProjectilesActive--;
		}
	}
	
}
