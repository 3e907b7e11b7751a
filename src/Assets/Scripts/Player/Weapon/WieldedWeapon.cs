/*
 * Drives a weapon that hangs from its wielder (the parent transform) on a spring joint, is spun by
 * torque, and works out what its collisions do. Start reads the wielder's tag to decide which
 * targets the weapon may hurt. It then has the Properties component on the main camera set the
 * force and damage values. Those values are kept as base values, which the gem and skull bonus
 * setters later scale. Start also gathers the shared particle pools in the scene. While the weapon
 * is active and swinging, FixedUpdate adds torque in the current direction until the spin cap is
 * reached. OnCollisionEnter2D turns clamped squared speed into damage, push, effects, combo score
 * and critical bonuses.
 */
using UnityEngine;
using System.Collections;

public class WieldedWeapon : MonoBehaviour {

	/// <summary>
	/// Cached in Awake; its parent is always treated as the wielder, whose tag, scale and
	/// components are read throughout.
	/// </summary>
	private Transform			T;
	private Properties 			PropertiesScript;


	private WeaponAudioController WeaponAudioScript;
	private LauncherHandler		LauncherHandlerScript;




	// The following information is set in the Properties script
	private bool				IsActive;
	/// <summary>
	/// Cap on absolute angular velocity; FixedUpdate adds no torque once the spin is outside plus
	/// or minus this value.
	/// </summary>
	private float				AngularVelocityMax;
	private float				RotationForce; 																	// How much rotation should be applied with the force
	private float				PushForce;
	private float				DamageMultiplier;
	/// <summary>
	/// Base values captured at the end of SetStartVars; the bonus setters multiply these rather
	/// than the current values, so repeated bonuses replace each other instead of compounding.
	/// </summary>
	private float				AngularVelocityMaxOriginal;
	private float				RotationForceOriginal;
	private float				PushForceOriginal;
	private float				DamageMultiplierOriginal;
	private bool				IsSwinging;

	private tk2dSprite			OwnSprite;


	/// <summary>
	/// Target permissions fixed by SetStartVars from the wielder's tag and game mode;
	/// OnCollisionEnter2D checks them before hurting a hero or an enemy.
	/// </summary>
	private bool		CanHitHero							 = true;
	private bool		CanHitHero2							 = true;
	private bool		CanHitEnemies						 = true;
	/// <summary>
	/// Sign of the torque applied each physics step; -1 is the default direction, and
	/// ChangeSwingDirection, SwingDirectionRight/Left and ResetWeapon change it.
	/// </summary>
	private int			AngVelDirectionMultiplier 			 = -1; 											// With this, the weapon will swing either way
	/// <summary>
	/// Passed to SetWeaponProperties; it comes from the enemy for enemy wielders and from the
	/// upgrade level for player wielders.
	/// </summary>
	private float		DifficultyMultiplier			 	 = 1f;
	private float		GemBonusMultiplier				 	 = 1f;
	/// <summary>
	/// Used by ActivateSkullPower, so 1.2 raises spin cap, damage, push and rotation force by 20
	/// percent over their base values.
	/// </summary>
	private float		SkullBonusMultiplier			 	 = 1.2f; 										// Increases the damage and rotation force


	private SpringJoint2D		WeaponJoint;

	private Transform			TrailAnchor;
	private TrailRenderer 		Trail;
	private float				TrailTime;

	private ParticleSystem		WeaponParticles;
	/// <summary>
	/// Each particle pool pairs an array with the index of the next system to use; the Emit
	/// coroutines advance the index and wrap it to 0 after the last entry.
	/// </summary>
	private ParticleSystem[] 	SmokeParticleSystems;
	private int 				SmokeParticleSystemsIndex;
	private ParticleSystem[] 	ExplosionParticleSystems;
	private int 				ExplosionParticleSystemsIndex;
	private ParticleSystem[] 	ElectrixplosionParticleSystems;
	private int 				ElectrixplosionParticleSystemsIndex;
	private ParticleSystem[] 	SparkParticleSystems;
	private int 				SparkParticleSystemsIndex;
	private ParticleSystem[] 	ShatterParticleSystems;
	private int 				ShatterParticleSystemsIndex;
	private ParticleSystem[] 	PowerUpParticleSystems;
	private int 				PowerUpParticleSystemsIndex;

	private bool		GemBonusActive;
	private bool		SkullBonusActive;
	private GameObject	GemBonusAnimObject; 															// The electricity shine
	public GameObject	SkullPowerShine;
	private Color		ElectricityBonusColor				 = new Color (1f, 1f, 1f); 						// The weapons shade when activated with the gem bonus

	/// <summary>
	/// Read from the wielder's x scale on enable; only values below 1 shrink the spin cap and
	/// rotation force.
	/// </summary>
	private float		WielderScale						 = 1f;

	private int			SkullsActivatingPowerAmount			 = 0;
	/// <summary>
	/// A hit counts toward a combo when it lands no later than this many seconds after the previous
	/// hit.
	/// </summary>
	private float		ComboWithinSeconds					 = 0.35f; 										// No. of seconds inbetween hits to count as a combo
	private bool		CheckingIfStuck						 = false;
	private bool		AlwaysUseSkullPower					 = false;										// The battle uses the skull power
	private bool		HeroFaceGetHitActive				 = false; 										// The rage face for if the Hero gets stuck
	/// <summary>
	/// Upgrade levels 2 and 3 pick a "+" or "++" sprite and a higher difficulty multiplier; other
	/// values get the plain sprite.
	/// </summary>
	private int			WeaponUpgradeLevel = 1;
	private float		ComboLatestHitTime					 = 0f;
	private float		ComboHitsCounter					 = 0f;
	private bool		AddedPushForceActive				 = true;



	// Use this for initialization
	void Awake () {
		// Cached here so that OnEnable and Start can use T, since Awake runs before both.
		T = transform;
	}
	
	
	// Start is called as soon as the weapon is loaded
	void Start () {
		SetStartVars ();
	}


	// Update is called in intervals surpassing the frame rate
	void FixedUpdate(){
		if (IsActive) {
			if (IsSwinging) {													// We are in hitting mode
				// Torque is only added while the spin is within the cap, so the cap stops the
				// motor from adding more speed; collisions can still push the spin past it.
				if (rigidbody2D.angularVelocity <= AngularVelocityMax && rigidbody2D.angularVelocity >= -AngularVelocityMax) {	// Adds Torque to the weapon
					rigidbody2D.AddTorque (RotationForce * AngVelDirectionMultiplier);
					// For enemy-wielded weapons, a stuck watch is started while torque is applied;
					// the flag keeps only one watch running at a time.
					if(gameObject.layer == LayerMask.NameToLayer("EnemyWeapon")){
						if(!CheckingIfStuck){
							StartCoroutine(CheckIfStuck());
						}
					}
				}
			}
		}
	}


	void OnEnable(){
		// Stops each hero's body from colliding with its own weapon layer, so the weapon can swing
		// through its wielder.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2Weapon"));
		// Runs before Start, so the scale is already set when SetStartVars leads to the spin and
		// force setters being called.
		WielderScale = transform.parent.localScale.x;
	}


	IEnumerator RageFaceForAWhile(){
		Hero HeroScript = T.parent.gameObject.GetComponent<Hero> ();
		HeroScript.SetHeadSpriteToGetHit (true);
		HeroFaceGetHitActive = true;
		
		float StartTime = Time.time;
		float SecondsActive = Random.Range (1.5f, 3f);
		while (Time.time < StartTime + SecondsActive) {
			yield return null;
		}
		CheckingIfStuck = false;
		HeroScript.SetHeadSpriteToGetHit (false);
		HeroFaceGetHitActive = false;
	}


	public void SetAlwaysUseSkullPower(bool alwaysUse){
		AlwaysUseSkullPower = alwaysUse;
	}


	public void SetWielderScale(float scale){
		WielderScale = scale;
	}


	/// <summary>
	/// Records the local z angle and waits up to 2 seconds; leaving a plus or minus 15 degree band
	/// around it ends the wait early. If the wait lasts the full time, the enemy wielder is told to
	/// turn away from its target.
	/// </summary>
	IEnumerator CheckIfStuck(){
		CheckingIfStuck = true;
		float StartTime = Time.time;
		
		float RotZ = T.localRotation.eulerAngles.z;
		float AngleLimit = 15f;
		while (Time.time < StartTime + 2f && (T.localRotation.eulerAngles.z <= RotZ + AngleLimit && T.localRotation.eulerAngles.z >= RotZ - AngleLimit)){
			yield return null;
		}
		
		if (Time.time > StartTime + 2f){
			T.parent.GetComponent<Enemy>().ForceDirectionAwayFormTarget();
		}
		
		CheckingIfStuck = false;
	}

	
	/// <summary>
	/// Rescales four stats from their base values; for example, a spin cap base of 1000 with a
	/// multiplier of 1.2 gives 1200, or 840 for a wielder of scale 0.7. Passing 1 restores the base
	/// values.
	/// </summary>
	public void SetSkullBonusMultiplier(float skullBonusMultiplier){
		SetAngularVelocityMax(AngularVelocityMaxOriginal * skullBonusMultiplier);
		SetDamageMultiplier(DamageMultiplierOriginal * skullBonusMultiplier);
		SetPushForce(PushForceOriginal * skullBonusMultiplier);
		SetRotationForce(RotationForceOriginal * skullBonusMultiplier);
		
		if(skullBonusMultiplier > 1f){
			SkullBonusActive = true;
		}
		else{
			SkullBonusActive = false;
		}
	}


	/// <summary>
	/// Builds the sprite name from the object name and the upgrade suffix; for example, BroadSword
	/// at level 3 becomes "broadsword++". Names not listed here keep their current sprite.
	/// </summary>
	public void ChangeWeaponSprite(){
		string Suffix = string.Empty;
		if (WeaponUpgradeLevel == 2) {
			Suffix = "+";
		}
		else if (WeaponUpgradeLevel == 3) {
			Suffix = "++";
		}		

		if (T.name == "Axe") {
			GetComponent<tk2dSprite> ().SetSprite ("axe" + Suffix);
		} else if (T.name == "BroadSword") {
			GetComponent<tk2dSprite> ().SetSprite ("broadsword" + Suffix);
		} else if (T.name == "Scimitar") {
			GetComponent<tk2dSprite> ().SetSprite ("scimitar" + Suffix);
		} else if (T.name == "TwinBlade") {
			GetComponent<tk2dSprite> ().SetSprite ("twinblade" + Suffix);
		}
	}
	

	/// <summary>
	/// Like the skull setter, but when the multiplier is above 1 the push force also gets a flat 10
	/// added, and the power-up effects and shock sound play. For example, a push base of 20 with a
	/// multiplier of 1.5 gives 40.
	/// </summary>
	public void SetGemBonusMultiplier(float gemBonusMultiplier){
		SetAngularVelocityMax(AngularVelocityMaxOriginal * gemBonusMultiplier);
		SetDamageMultiplier(DamageMultiplierOriginal * gemBonusMultiplier);
		SetRotationForce(RotationForceOriginal * gemBonusMultiplier);
		
		if(gemBonusMultiplier > 1f){
			SetPushForce(PushForceOriginal * gemBonusMultiplier + 10f);
			StartCoroutine(EmitPowerUpParticles(T.position, 0.5f));
			StartCoroutine(EmitElectrixplosionParticles(T.position, 2f, 0.3f));
			StartCoroutine(EmitSmokeParticles(T.position, 1f));
			WeaponAudioScript.PlayShockSound();
		}
		else{
			SetPushForce(PushForceOriginal * gemBonusMultiplier);
		}
		
		// The active flag follows the resulting damage multiplier compared with its base value,
		// not the argument itself; it selects the electric hit effects and starts or stops the
		// looping sound.
		if(DamageMultiplier > DamageMultiplierOriginal){
			GemBonusActive = true;
			WeaponAudioScript.StartLoopingElectricitySound();
		}
		else{
			GemBonusActive = false;
			WeaponAudioScript.StopLoopingElectricitySound();
		}
	}
	

	/// <summary>
	/// Wielders of scale below 1 get a proportionally lower cap; for example, 900 at scale 0.7
	/// becomes 630. Scales of 1 or more leave the value as given.
	/// </summary>
	public void SetAngularVelocityMax(float VelMax){
		AngularVelocityMax = VelMax;
		
		if(WielderScale < 1f){
			AngularVelocityMax *= WielderScale;
		}
	}


	public void SetRotationForce(float RotForce){
		RotationForce = RotForce;
		
		if(WielderScale < 1f){
			RotationForce *= WielderScale;
		}
	}


	public void SetPushForce(float Force){
		PushForce = Force;
	}


	/// <summary>
	/// For enemy weapons, the stored value is also multiplied by the enemy's scale multiplier;
	/// other weapons store the value as given.
	/// </summary>
	public void SetDamageMultiplier(float DmgMultiplier){
		if (gameObject.layer == LayerMask.NameToLayer ("EnemyWeapon")) {
			Enemy EnemyScript = T.parent.GetComponent<Enemy> ();
			DamageMultiplier = DmgMultiplier * EnemyScript.GetScaleMultiplier ();
		}
		else if (GameMaster.GM.GetGameMode() == "2p") {
			DamageMultiplier = DmgMultiplier;
		}
		else {
			DamageMultiplier = DmgMultiplier;
		}
	}
	

	public int GetAngVelDirectionMultiplier(){
		return AngVelDirectionMultiplier;
	}
	

	/// <summary>
	/// GemBonusAnimObject is only assigned for Player and Player2 wielders in SetStartVars, so this
	/// call relies on that lookup.
	/// </summary>
	public void ActivateElectricity(){
		GemBonusAnimObject.SetActive (true);
		tk2dSprite Sprite = this.gameObject.GetComponent<tk2dSprite> ();
		Sprite.color = ElectricityBonusColor;
	}
	

	public void DeactivateElectricity(){
		GemBonusAnimObject.SetActive (false);
		this.gameObject.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f);
	}
	

	/// <summary>
	/// Shows the shine and scales the stats by SkullBonusMultiplier from their base values.
	/// </summary>
	public void ActivateSkullPower(){
		SkullPowerShine.SetActive (true);
		SetSkullBonusMultiplier (SkullBonusMultiplier);
	}
	

	/// <summary>
	/// Does nothing if there is no shine object, or when AlwaysUseSkullPower is set, so a battle
	/// that forces skull power keeps its boosted stats.
	/// </summary>
	public void DeactivateSkullPower(){
		if (SkullPowerShine != null) {
			if(!AlwaysUseSkullPower){
				SkullPowerShine.SetActive (false);
				SetSkullBonusMultiplier (1f);
			}
		}
	}


	/// <summary>
	/// Must run before any swinging or hitting, because it fills the base stat values, the joint,
	/// the trail, the particle pools and the audio reference used everywhere else.
	/// </summary>
	void SetStartVars(){
		// Player 1 can never hit itself. It can hit Player 2 only in "vs" mode, and only when the
		// match is not set to deaths by falling off.
		if (T.parent.tag == "Player") {
			CanHitHero = false;
			CanHitEnemies = true;
			if(GameMaster.GM.GetGameMode () != "vs"){
				CanHitHero2 = false;
			}
			else if(GameMaster.GM.GetOnlyDieByFallingOff ()){
				CanHitHero2 = false;
			}
			GemBonusAnimObject = T.FindChild("ElectricityParent").gameObject;
			DeactivateElectricity();
		}
		else if (T.parent.tag == "Player2") {
			CanHitHero2 = false;
			CanHitEnemies = true;
			if(GameMaster.GM.GetGameMode () != "vs"){
				CanHitHero = false;
			}
			else if(GameMaster.GM.GetOnlyDieByFallingOff ()){
				CanHitHero = false;
			}
			GemBonusAnimObject = T.FindChild("ElectricityParent").gameObject;
			DeactivateElectricity();
			// The second player's weapon starts swinging the opposite way from the first player's.
			AngVelDirectionMultiplier = -AngVelDirectionMultiplier;
		}
		else if (T.parent.tag == "Enemy") {
			// Enemy weapons hurt both heroes but never other enemies, and skull power is switched
			// off unless the battle forces it.
			CanHitHero = true;
			CanHitEnemies = false;
			CanHitHero2 = true;
			DifficultyMultiplier = T.parent.GetComponent<Enemy>().GetDifficultyMultiplier();
			DeactivateSkullPower();
		}

		if (T.parent.tag == "Player" || T.parent.tag == "Player2") {
			WeaponUpgradeLevel = LevelArraysInfo.LAI.GetWeaponUpgradeLevelByName(T.name);
			// Level 1 gives 0.95, level 2 gives 1 and level 3 gives 1.05; any other level keeps
			// the default of 1.
			if(WeaponUpgradeLevel == 1){
				DifficultyMultiplier = 0.95f;
			}
			else if(WeaponUpgradeLevel == 2){
				DifficultyMultiplier = 1f;
			}
			else if(WeaponUpgradeLevel == 3){
				DifficultyMultiplier = 1.05f;
			}
			ChangeWeaponSprite();
		}
		
		OwnSprite = GetComponent<tk2dSprite> ();
		PropertiesScript = Camera.main.GetComponent<Properties> ();
		// Wielders smaller than scale 1 pass 0.7 as the last argument instead of 1.
		if (T.parent.localScale.x < 1f) {
			PropertiesScript.SetWeaponProperties (T.name, T.parent.name, this, DifficultyMultiplier, 0.7f);			// Get info from properties script -- Weapon Name, Weapon Wielders Name and Handle
		}
		else {
			PropertiesScript.SetWeaponProperties (T.name, T.parent.name, this, DifficultyMultiplier, 1f);			// Get info from properties script -- Weapon Name, Weapon Wielders Name and Handle
		}

		// The base values must be captured after SetWeaponProperties, since they copy whatever the
		// fields hold at this point.
		AngularVelocityMaxOriginal = AngularVelocityMax;
		DamageMultiplierOriginal = DamageMultiplier;
		PushForceOriginal = PushForce;
		RotationForceOriginal = RotationForce;
		
		rigidbody2D.gravityScale = 0f;																						// Don't want the weapon to fall off while swinging
		RotationForce += RotationForce*rigidbody2D.gravityScale/2f;
		RotationForceOriginal = RotationForce;
		
		// Continuous detection keeps a fast-spinning blade from passing through thin colliders
		// between physics steps.
		rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		
		WeaponJoint = GetComponent<SpringJoint2D> ();																	// Connect the weapon to the weaponwielder
		// Ties the weapon to the wielder's rigidbody, so the weapon orbits the wielder while
		// torque spins it.
		WeaponJoint.connectedBody = T.parent.rigidbody2D;
		
		TrailAnchor = T.FindChild ("TrailAnchor");																						// The weapon trail
		Trail = TrailAnchor.GetComponent<TrailRenderer>();
		// Saved so ActivateWeaponTrail can restore the length after DeactivateWeaponTrail sets the
		// time to 0.
		TrailTime = Trail.time;
		Trail.sortingLayerName = "Background";
		Trail.sortingOrder = 2;
		
		if (GameMaster.GM.GetLowPerformanceSettingsOn () == true) {
			Trail.enabled = false;
		}
		
		// Each pool is filled in child order with emission off, and then its index is reset so
		// that the first effect uses the first system.
		SmokeParticleSystems = new ParticleSystem[GameObject.Find ("SmokeParticlesParent").transform.childCount];		// Set the smoke particles
		foreach (ParticleSystem ps in GameObject.Find("SmokeParticlesParent").GetComponentsInChildren<ParticleSystem>()){
			SmokeParticleSystems[SmokeParticleSystemsIndex] = ps;
			ps.enableEmission = false;
			SmokeParticleSystemsIndex++;
		}
		SmokeParticleSystemsIndex = 0;
		
		ExplosionParticleSystems = new ParticleSystem[GameObject.Find ("ExplosionParticlesParent").transform.childCount];		// Set the explosion particles
		foreach (ParticleSystem ps in GameObject.Find("ExplosionParticlesParent").GetComponentsInChildren<ParticleSystem>()){
			ExplosionParticleSystems[ExplosionParticleSystemsIndex] = ps;
			ps.enableEmission = false;
			ExplosionParticleSystemsIndex++;
		}
		ExplosionParticleSystemsIndex = 0;
		
		ElectrixplosionParticleSystems = new ParticleSystem[GameObject.Find ("ElectrixplosionParticlesParent").transform.childCount];		// Set the electric explosion particles
		foreach (ParticleSystem ps in GameObject.Find("ElectrixplosionParticlesParent").GetComponentsInChildren<ParticleSystem>()){
			ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex] = ps;
			ps.enableEmission = false;
			ElectrixplosionParticleSystemsIndex++;
		}
		ElectrixplosionParticleSystemsIndex = 0;
		
		SparkParticleSystems = new ParticleSystem[GameObject.Find ("SparkParticlesParent").transform.childCount];		// Set the spark particles
		foreach (ParticleSystem ps in GameObject.Find("SparkParticlesParent").GetComponentsInChildren<ParticleSystem>()){
			SparkParticleSystems[SparkParticleSystemsIndex] = ps;
			ps.enableEmission = false;
			SparkParticleSystemsIndex++;
		}
		SparkParticleSystemsIndex = 0;
		
		ShatterParticleSystems = new ParticleSystem[GameObject.Find ("ShatterParticlesParent").transform.childCount];		// Set the shatter particles
		foreach (ParticleSystem ps in GameObject.Find("ShatterParticlesParent").GetComponentsInChildren<ParticleSystem>()){
			ShatterParticleSystems[ShatterParticleSystemsIndex] = ps;
			ps.enableEmission = false;
			ShatterParticleSystemsIndex++;
		}
		ShatterParticleSystemsIndex = 0;
		
		PowerUpParticleSystems = new ParticleSystem[GameObject.Find ("PowerUpParticlesParent").transform.childCount];		// Set the power up particles
		foreach (ParticleSystem ps in GameObject.Find("PowerUpParticlesParent").GetComponentsInChildren<ParticleSystem>()){
			PowerUpParticleSystems[PowerUpParticleSystemsIndex] = ps;
			ps.enableEmission = false;
			PowerUpParticleSystemsIndex++;
		}
		PowerUpParticleSystemsIndex = 0;
		
		// The audio controller is looked up among the wielder's children, so all weapon sounds
		// come from the wielder's object.
		WeaponAudioScript = T.parent.GetComponentInChildren<WeaponAudioController>();
		LauncherHandlerScript = GameObject.Find("LauncherHandler").GetComponent<LauncherHandler>();
	}


	/// <summary>
	/// The collider is switched together with the active flag, so an inactive weapon neither spins
	/// nor registers hits.
	/// </summary>
	public void Activate(){
		IsActive = true;
		collider2D.enabled = true;
	}


	public void Deactivate(){
		IsActive = false;
		collider2D.enabled = false;
	}


	public void ActivateWeaponTrail(){
		foreach(TrailRenderer TrailRender in T.GetComponentsInChildren<TrailRenderer>()){
			// Restores the saved trail length, because deactivation sets it to zero.
			TrailRender.time = TrailTime;
			TrailRender.enabled = true;
		}
	}


	public void DeactivateWeaponTrail(){
		foreach(TrailRenderer TrailRender in T.GetComponentsInChildren<TrailRenderer>()){
			// A time of zero drops the trail's existing points, so no stale streak is left when it
			// is turned back on.
			TrailRender.time = 0f;
			TrailRender.enabled = false;
		}
	}


	public float GetRotationForce(){
		return RotationForce;
	}


	/// <summary>
	/// Flips the torque sign and mirrors the weapon and the trail anchor on x, so the blade faces
	/// the new direction; only player wielders get the swing sound.
	/// </summary>
	public void ChangeSwingDirection(){
		AngVelDirectionMultiplier = -AngVelDirectionMultiplier;
		T.localScale = new Vector3 (-T.localScale.x, T.localScale.y, T.localScale.z);
		if (TrailAnchor) {
			TrailAnchor.localScale = new Vector3 (-TrailAnchor.localScale.x, TrailAnchor.localScale.y, TrailAnchor.localScale.z);
		}
		if (T.parent.tag == "Player" || T.parent.tag == "Player2") {
			if(WeaponAudioScript){
				WeaponAudioScript.PlayStartSwinging ();
			}
		}
	}


	/// <summary>
	/// Flips only when the multiplier is positive, so "right" means a negative multiplier; calling
	/// it twice leaves the direction unchanged.
	/// </summary>
	public void SwingDirectionRight(){
		if (AngVelDirectionMultiplier > 0) {
			ChangeSwingDirection();
		}
	}
	
	
	public void SwingDirectionLeft(){
		if (AngVelDirectionMultiplier < 0) {
			ChangeSwingDirection();
		}
	}


	/// <summary>
	/// Returns to the default state, with a negative multiplier and positive x scales, whatever the
	/// current direction is.
	/// </summary>
	public void ResetWeapon(){
		AngVelDirectionMultiplier = Mathf.Abs (AngVelDirectionMultiplier) * -1;
		T.localScale = new Vector3 (Mathf.Abs(T.localScale.x), T.localScale.y, T.localScale.z);
		if (TrailAnchor) {
			TrailAnchor.localScale = new Vector3 (Mathf.Abs(TrailAnchor.localScale.x), TrailAnchor.localScale.y, TrailAnchor.localScale.z);
		}
	}


	public void StartSwinging(){
		IsSwinging = true;
	}


	/// <summary>
	/// Pauses the motor for 0.15 seconds times the multiplier; for example, 3 gives 0.45 seconds.
	/// At the end it calls StartSwinging, whatever happened during the pause.
	/// </summary>
	IEnumerator StopSwingingForAWhile(float timeMultiplier = 1f){
		IsSwinging = false;
		float StartTime = Time.time;
		while (Time.time < StartTime + 0.15f*timeMultiplier) {
			yield return null;
		}
		StartSwinging ();
	}


	public void StopSwinging(){
		IsSwinging = false;
		// Zeroing the spin makes the weapon stop at once, instead of coasting with the motor off.
		rigidbody2D.angularVelocity = 0f;
		
		if (T.parent.tag == "Player" || T.parent.tag == "Player2") {
			WeaponAudioScript.PlayChangeDirection();
		}
	}


	public bool GetIsSwinging(){
		return IsSwinging;
	}


	/// <summary>
	/// The effect is chosen in order of priority: gem bonus gives electric bursts, skull bonus or a
	/// forced fire effect gives explosions, and any other hit gives sparks. Smoke plays in every
	/// case.
	/// </summary>
	private void SetHitParticleSystems(float effectScale, Vector2 pointOfContact, bool forceFireEffect = false){
		if (GemBonusActive) {
			WeaponAudioScript.PlayShockSound ();
			StartCoroutine(EmitSmokeParticles(pointOfContact, effectScale));
			StartCoroutine(EmitElectrixplosionParticles(pointOfContact, effectScale));
		}
		else if (SkullBonusActive || forceFireEffect) {
			WeaponAudioScript.PlayShockSound ();
			StartCoroutine(EmitSmokeParticles(pointOfContact, effectScale));
			StartCoroutine(EmitExplosionParticles(pointOfContact, effectScale));
		}
		else {
			StartCoroutine(EmitSparkParticles(pointOfContact, effectScale));
			StartCoroutine(EmitSmokeParticles(pointOfContact, effectScale));
		}
	}
	

	/// <summary>
	/// Moves the current pool system to the contact point, keeping its own z, and emits for the
	/// given number of real seconds, so the timing ignores time scale. It then advances the index,
	/// for example from 3 back to 0 in a pool of 4. Smoke size is 0.8 times the multiplier, so a
	/// multiplier of 2 gives 1.6.
	/// </summary>
	private IEnumerator EmitSmokeParticles(Vector2 pointOfContact, float multiplier = 1f, Color particleColor = new Color(), float seconds = 0.3f){
		SmokeParticleSystems[SmokeParticleSystemsIndex].transform.position = new Vector3 (pointOfContact.x, pointOfContact.y, SmokeParticleSystems[SmokeParticleSystemsIndex].transform.position.z);
		SmokeParticleSystems[SmokeParticleSystemsIndex].startColor = new Color (0.7f, 0.7f, 0.7f);
		SmokeParticleSystems[SmokeParticleSystemsIndex].gravityModifier = -3f;
		SmokeParticleSystems[SmokeParticleSystemsIndex].startSize = multiplier * 0.8f;
		SmokeParticleSystems[SmokeParticleSystemsIndex].enableEmission = true;
		
		if (!SmokeParticleSystems[SmokeParticleSystemsIndex].isPlaying) {
			SmokeParticleSystems [SmokeParticleSystemsIndex].Play ();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		SmokeParticleSystems[SmokeParticleSystemsIndex].enableEmission = false;
		
		if (SmokeParticleSystemsIndex >= SmokeParticleSystems.Length - 1) {
			SmokeParticleSystemsIndex = 0;
		} 
		else {
			SmokeParticleSystemsIndex = SmokeParticleSystemsIndex + 1;
		}
	}
	

	/// <summary>
	/// Same pool cycle as smoke, with the start size equal to the multiplier and no gravity; used
	/// for skull or forced fire hits.
	/// </summary>
	private IEnumerator EmitExplosionParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.3f){
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.position = new Vector3 (pointOfContact.x, pointOfContact.y, ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.position.z);
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].gravityModifier = 0f;
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].startSize = multiplier;
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].enableEmission = true;
		
		if (!ExplosionParticleSystems[ExplosionParticleSystemsIndex].isPlaying) {
			ExplosionParticleSystems [ExplosionParticleSystemsIndex].Play ();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].enableEmission = false;
		
		if (ExplosionParticleSystemsIndex >= ExplosionParticleSystems.Length - 1) {
			ExplosionParticleSystemsIndex = 0;
		} 
		else {
			ExplosionParticleSystemsIndex = ExplosionParticleSystemsIndex + 1;
		}
	}
	

	/// <summary>
	/// Used for gem-bonus hits and, with a 2 times size for 0.3 seconds, when the gem bonus is
	/// switched on.
	/// </summary>
	private IEnumerator EmitElectrixplosionParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.3f){
		ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].transform.position = new Vector3 (pointOfContact.x, pointOfContact.y, ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].transform.position.z);
		ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].gravityModifier = 0f;
		ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].startSize = multiplier;
		ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].enableEmission = true;
		
		if (!ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].isPlaying) {
			ElectrixplosionParticleSystems [ElectrixplosionParticleSystemsIndex].Play ();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].enableEmission = false;
		
		if (ElectrixplosionParticleSystemsIndex >= ElectrixplosionParticleSystems.Length - 1) {
			ElectrixplosionParticleSystemsIndex = 0;
		} 
		else {
			ElectrixplosionParticleSystemsIndex = ElectrixplosionParticleSystemsIndex + 1;
		}
	}
	

	/// <summary>
	/// The plain hit effect, which emits for a shorter default of 0.2 seconds; it also plays on
	/// every weapon-on-weapon contact.
	/// </summary>
	private IEnumerator EmitSparkParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.2f){
		SparkParticleSystems[SparkParticleSystemsIndex].transform.position = new Vector3 (pointOfContact.x, pointOfContact.y, SparkParticleSystems[SparkParticleSystemsIndex].transform.position.z);
		SparkParticleSystems[SparkParticleSystemsIndex].gravityModifier = 0f;
		SparkParticleSystems[SparkParticleSystemsIndex].startSize = multiplier;
		SparkParticleSystems[SparkParticleSystemsIndex].enableEmission = true;
		
		if (!SparkParticleSystems[SparkParticleSystemsIndex].isPlaying) {
			SparkParticleSystems [SparkParticleSystemsIndex].Play ();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		SparkParticleSystems[SparkParticleSystemsIndex].enableEmission = false;
		
		if (SparkParticleSystemsIndex >= SparkParticleSystems.Length - 1) {
			SparkParticleSystemsIndex = 0;
		} 
		else {
			SparkParticleSystemsIndex = SparkParticleSystemsIndex + 1;
		}
	}
	

	/// <summary>
	/// Public, so other scripts can start it; here it plays when arrows are destroyed and when
	/// non-skull breakables are struck.
	/// </summary>
	public IEnumerator EmitShatterParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.3f){
		ShatterParticleSystems[ShatterParticleSystemsIndex].transform.position = new Vector3 (pointOfContact.x, pointOfContact.y, ShatterParticleSystems[ShatterParticleSystemsIndex].transform.position.z);
		ShatterParticleSystems[ShatterParticleSystemsIndex].gravityModifier = 0f;
		ShatterParticleSystems[ShatterParticleSystemsIndex].startSize = multiplier;
		ShatterParticleSystems[ShatterParticleSystemsIndex].enableEmission = true;
		
		if (!ShatterParticleSystems[ShatterParticleSystemsIndex].isPlaying) {
			ShatterParticleSystems [ShatterParticleSystemsIndex].Play ();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		ShatterParticleSystems[ShatterParticleSystemsIndex].enableEmission = false;
		
		if (ShatterParticleSystemsIndex >= ShatterParticleSystems.Length - 1) {
			ShatterParticleSystemsIndex = 0;
		} 
		else {
			ShatterParticleSystemsIndex = ShatterParticleSystemsIndex + 1;
		}
	}
	

	/// <summary>
	/// Unlike the other pools, the start size is left untouched; only the position and duration are
	/// set.
	/// </summary>
	public IEnumerator EmitPowerUpParticles(Vector2 pointOfContact, float seconds = 0.5f){
		PowerUpParticleSystems[PowerUpParticleSystemsIndex].transform.position = new Vector3 (pointOfContact.x, pointOfContact.y, PowerUpParticleSystems[PowerUpParticleSystemsIndex].transform.position.z);
		PowerUpParticleSystems[PowerUpParticleSystemsIndex].gravityModifier = 0f;
		PowerUpParticleSystems[PowerUpParticleSystemsIndex].enableEmission = true;
		
		if (!PowerUpParticleSystems[PowerUpParticleSystemsIndex].isPlaying) {
			PowerUpParticleSystems [PowerUpParticleSystemsIndex].Play ();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		PowerUpParticleSystems[PowerUpParticleSystemsIndex].enableEmission = false;
		
		if (PowerUpParticleSystemsIndex >= PowerUpParticleSystems.Length - 1) {
			PowerUpParticleSystemsIndex = 0;
		} 
		else {
			PowerUpParticleSystemsIndex = PowerUpParticleSystemsIndex + 1;
		}
	}
	

	private IEnumerator IgnoreCollisionForSeconds(Collider2D colliderOne, Collider2D colliderTwo, float seconds = 0.1f){
		Physics2D.IgnoreCollision (colliderOne, colliderTwo);
		
		float StartTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < StartTime + seconds) {
			yield return null;
		}
		
		Physics2D.IgnoreCollision (colliderOne, colliderTwo, false);
	}
	

	/// <summary>
	/// Hits landing within the combo window raise the counter. For example, hits at 0, 0.3 and 0.6
	/// seconds give 1, 2 and 3, so the third scores ceil(25 + 25*3) = 100, the fourth 125 and so
	/// on. After the sixth hit the counter passes 5 and resets to 0, so the next quick hit counts
	/// as 1.
	/// </summary>
	private void ComboChecker(Vector2 hitPosition){
		Vector3 TextPosition = new Vector3 (hitPosition.x, hitPosition.y, 0f);
		
		if (Time.time <= ComboLatestHitTime + ComboWithinSeconds) {									// Combo
			ComboHitsCounter++;
			
			if (ComboHitsCounter > 2f) {													// Number of combos in a row
				if (GameMaster.GM.GetGameMode () != "vs") {
					int TheScore = Mathf.CeilToInt(25f + (25f*ComboHitsCounter));
					ScoreUI.SUI.AddScore (TheScore, TextPosition, true);
					BonusMessageHandler.BMH.SendNewMessage("COMBO!\n+" + TheScore, TextPosition);
					WeaponAudioScript.PlayHappyYellSound();
					
					// The achievement is counted only once per chain, when the counter first
					// reaches three.
					if(ComboHitsCounter == 3f){
						GameMaster.GM.AddComboHit(name);									// Used for achievements
					}
				}
				else {
					BonusMessageHandler.BMH.SendNewMessage("COMBO!", TextPosition);
				}
			}
			
			if (ComboHitsCounter > 5f) {													// Check if a new combo counter should start
				ComboHitsCounter = 0f;
			}
		}
		else {																				// Start the combo counter
			ComboHitsCounter = 1f;
		}
		
		// Updated on every hit, so the window is always measured from the latest hit, not from the
		// start of the chain.
		ComboLatestHitTime = Time.time;														// Update when the last time the wielder hit something
	}
	

	private void CheckForCriticalStrikes(float damage, Vector2 hitPosition){
		// Range(0, 4) below 3 passes three times out of four.
		if (Random.Range(0f, 4f) < 3f) {													// Critical strike - 75% chance
			Vector3 TextPosition = new Vector3 (hitPosition.x, hitPosition.y, 0f);
			
			if (GameMaster.GM.GetGameMode () != "vs") {
				// The threshold grows with the damage multiplier; at 1 it is 170 outside "vs" and
				// 140 in "vs". Since damage is the clamped speed, at most 250, times the
				// multiplier, only fast swings qualify.
				if(damage > 60f + (DamageMultiplier*110f)){
					int TheScore = 200;
					ScoreUI.SUI.AddScore (TheScore, TextPosition, true);
					BonusMessageHandler.BMH.SendNewMessage("CRITICAL!!!\n+" + TheScore, TextPosition);
					GameMaster.GM.ShakeFXOnHit (3f);
					WeaponAudioScript.PlayHappyYellSound();
					
					GameMaster.GM.AddCriticalHit(name);										// Used for achievements
				}
			}
			else {
				if(damage > 30f + (DamageMultiplier*110f)){
					BonusMessageHandler.BMH.SendNewMessage("CRITICAL!!!", TextPosition);
					WeaponAudioScript.PlayHappyYellSound();
				}
			}
			
		}
	}
	

	private void OnCollisionEnter2D(Collision2D Other){
		float WeaponVelocity = 0f;
		float EffectScale = 1f;
		
		// Arrows are handled before and apart from the main branches, so a tagged arrow is
		// destroyed with a wood sound and shatter particles.
		if ((Other.collider.tag == "Arrow") && (Other.collider.GetComponent<Arrow>() != null)) {
			Other.collider.GetComponent<Arrow>().DestroyArrow();
			
			WeaponAudioScript.PlayWeaponOnWoodSound();
			
			StartCoroutine(EmitShatterParticles(Other.contacts[0].point, 1f));
		}

		if ((Other.collider.tag == "Breakable") || (Other.collider.tag == "Enemy") || (Other.collider.tag == "Weapon") || (Other.collider.tag == "Player") || (Other.collider.tag == "Player2") || (Other.collider.tag == "Head") || (Other.collider.tag == "Boot") || (Other.collider.tag == "PinkKnight")) {	// Hit something
			// Squared speed is clamped to the range 50 to 250 and then used as the damage base.
			// For example, a speed of 10 gives 100, and with a multiplier of 1.2 the damage is
			// 120.
			WeaponVelocity = rigidbody2D.velocity.sqrMagnitude;
			if (WeaponVelocity < 50f) {
				WeaponVelocity = 50f;
			}
			else if (WeaponVelocity > 250f) {
				WeaponVelocity = 250f; 
			}
			GameMaster.GM.AddDmg(T.name, WeaponVelocity*DamageMultiplier);
			
			// Effect size follows damage divided by 16 and is clamped to the range 1.5 to 3; 120
			// damage gives 7.5, which is clamped to 3.
			EffectScale = (WeaponVelocity*DamageMultiplier)/16f;
			if (EffectScale < 1.5f) {
				EffectScale = 1.5f;
			}
			else if (EffectScale > 3f) {
				EffectScale = 3f;
			}
		}

		// The ground layer is checked first, so anything on that layer only plays the ground sound
		// and skips every tag branch below.
		if(Other.collider.gameObject.layer == LayerMask.NameToLayer ("Ground")){
			WeaponAudioScript.PlayWeaponOnGroundSound();
		}
		else if (Other.collider.tag == "Breakable") {
			Breakable BreakableScript = Other.gameObject.GetComponent<Breakable> ();
			if (!BreakableScript.GetTakingDamage () && BreakableScript.name != "Skull") {
				WeaponAudioScript.PlayWeaponOnWoodSound ();
				StartCoroutine (EmitShatterParticles (Other.contacts[0].point, 1f));
			}
			else if(BreakableScript.name == "Skull" && !BreakableScript.GetTakingDamage () && T.parent.tag != "Enemy"){
				SetHitParticleSystems(EffectScale, Other.contacts[0].point, true);
				WeaponAudioScript.PlayWeaponOnWoodSound ();
			}
			// Breakables always take damage, but with half the push that characters receive.
			BreakableScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce/2f, gameObject);
		}
		else if (Other.collider.tag == "Enemy" && CanHitEnemies) {
			Enemy EnemyScript = Other.gameObject.GetComponent<Enemy> ();
			// Sound, particles, combo and critical checks run only when the enemy is not already
			// taking damage, while TakeDamage is called every time.
			if (!EnemyScript.GetTakingDamage ()) {
				WeaponAudioScript.PlayWeaponOnSkeletonSound(EnemyScript.transform.localScale.x);
				SetHitParticleSystems(EffectScale, Other.contacts[0].point);
				ComboChecker(Other.contacts[0].point);
				CheckForCriticalStrikes(WeaponVelocity*DamageMultiplier, Other.contacts[0].point);
			}
			EnemyScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, false, true);
			
			// The struck enemy's own weapon pauses for 0.6 seconds with the gem bonus and 0.45
			// seconds without it.
			if(GemBonusActive){
				StartCoroutine(EnemyScript.GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(4f));
			}
			else{
				StartCoroutine(EnemyScript.GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(3f));
			}
		}
		else if (Other.collider.tag == "Player" && CanHitHero) {
			Hero HeroScript = Other.gameObject.GetComponent<Hero>();
			if (!HeroScript.GetTakingDamage ()) {
				WeaponAudioScript.PlayWeaponOnHeroSound();
				SetHitParticleSystems(EffectScale, Other.contacts[0].point);
				// In modes other than "vs", hitting a hero adds no combo or critical score.
				if(GameMaster.GM.GetGameMode () == "vs"){
					ComboChecker(Other.contacts[0].point);
					CheckForCriticalStrikes(WeaponVelocity*DamageMultiplier, Other.contacts[0].point);
				}
			}
			HeroScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, false);	
		}
		else if (Other.collider.tag == "Player2" && CanHitHero2) {
			Hero HeroScript = Other.gameObject.GetComponent<Hero>();
			if (!HeroScript.GetTakingDamage ()) {
				WeaponAudioScript.PlayWeaponOnHeroSound();
				SetHitParticleSystems(EffectScale, Other.contacts[0].point);
				if(GameMaster.GM.GetGameMode () == "vs"){
					ComboChecker(Other.contacts[0].point);
					CheckForCriticalStrikes(WeaponVelocity*DamageMultiplier, Other.contacts[0].point);
				}
			}
			HeroScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, false);	
		}
		else if (Other.collider.tag == "PinkKnight") {
			PinkKnight KnightScript = Other.gameObject.GetComponent<PinkKnight> ();
			if (!KnightScript.GetTakingDamage ()) {
				WeaponAudioScript.PlayWeaponOnHeroSound();
				SetHitParticleSystems(EffectScale, Other.contacts[0].point);
			}
			KnightScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, false);	
		}
		else if ((Other.collider.tag == "Head") || Other.collider.tag == "Boot") {
			bool AddedDmgForHead = false;
			if (Other.collider.tag == "Head") {
				AddedDmgForHead = true;
			}
			
			if (Other.collider.transform.parent.tag == "PinkKnight") {
				PinkKnight KnightScript = Other.transform.parent.gameObject.GetComponent<PinkKnight>();
				if (!KnightScript.GetTakingDamage ()) {
					WeaponAudioScript.PlayWeaponOnHeroSound();
					SetHitParticleSystems(EffectScale, Other.contacts[0].point);
				}
				KnightScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, AddedDmgForHead);	
			}
			else if (Other.collider.transform.parent.tag == "Player" && CanHitHero) {
				Hero HeroScript = Other.transform.parent.gameObject.GetComponent<Hero>();
				if (!HeroScript.GetTakingDamage ()) {
					WeaponAudioScript.PlayWeaponOnHeroSound();
					SetHitParticleSystems(EffectScale, Other.contacts[0].point);
					if(GameMaster.GM.GetGameMode () == "vs"){
						ComboChecker(Other.contacts[0].point);
						CheckForCriticalStrikes(WeaponVelocity*DamageMultiplier, Other.contacts[0].point);
					}
				}
				HeroScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, AddedDmgForHead);	
			}
			else if (Other.collider.transform.parent.tag == "Player2" && CanHitHero2) {
				Hero HeroScript = Other.transform.parent.gameObject.GetComponent<Hero>();
				if (!HeroScript.GetTakingDamage ()) {
					WeaponAudioScript.PlayWeaponOnHeroSound();
					SetHitParticleSystems(EffectScale, Other.contacts[0].point);
					if(GameMaster.GM.GetGameMode () == "vs"){
						ComboChecker(Other.contacts[0].point);
						CheckForCriticalStrikes(WeaponVelocity*DamageMultiplier, Other.contacts[0].point);
					}
				}
				HeroScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, AddedDmgForHead);	
			}
			else if (Other.collider.transform.parent.tag == "Enemy" && CanHitEnemies) {
				Enemy EnemyScript = Other.transform.parent.gameObject.GetComponent<Enemy>();
				EnemyScript.SetHasBeenHitByAPlayer();
				if (!EnemyScript.GetTakingDamage ()) {
					WeaponAudioScript.PlayWeaponOnSkeletonSound(EnemyScript.transform.localScale.x);
					SetHitParticleSystems(EffectScale, Other.contacts[0].point);
					ComboChecker(Other.contacts[0].point);
					CheckForCriticalStrikes(WeaponVelocity*DamageMultiplier, Other.contacts[0].point);
					
					// Bosses are never paused by head or boot hits. For others, with a push of 50
					// the pause is 2.5 times 0.15 = 0.375 seconds with the gem bonus and 0.225
					// seconds without it.
					if(!EnemyScript.GetIsBoss()){
						if(GemBonusActive){
							StartCoroutine(Other.transform.parent.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(2f + PushForce/100f));
						}
						else{
							StartCoroutine(Other.transform.parent.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(1f + PushForce/100f));
						}
					}
				}
				EnemyScript.TakeDamage(WeaponVelocity*DamageMultiplier, WeaponVelocity*PushForce, gameObject, AddedDmgForHead, true);	
			}
		}
		else if(Other.collider.tag == "Weapon"){												// Hit another weapon
			// The extra knockback grows with push; for example, a push of 20 gives 350 + 200 =
			// 550.
			float AddedForce = 350f + PushForce*10f;
			
			if (Other.collider.transform.parent.tag == "Enemy" && CanHitEnemies) {				// Hit by player
				Transform EnemyTransform = Other.transform.parent.transform;
				
				WeaponAudioScript.PlayWeaponOnWeaponSound();
				// Larger enemies pass on a proportionally larger knockback value.
				AddedForce = AddedForce * EnemyTransform.localScale.x;
				
				Enemy EnemyScript = Other.collider.transform.parent.GetComponent<Enemy>();
				EnemyScript.SetHasBeenHitByAPlayer();
				// Clashing with a non-boss enemy's weapon briefly changes the enemy's mass and
				// pauses its weapon; for example, a push of 45 without the gem bonus pauses it for
				// (1.1 + 0.5) times 0.15 = 0.24 seconds. A boss's weapon is only paused when the
				// gem bonus is active.
				if(!EnemyScript.GetIsBoss()){
					if(GemBonusActive){
						StartCoroutine (EnemyScript.LowerMassForSeconds (0.55f - PushForce/90f, 0.15f));
						StartCoroutine (Other.transform.GetComponent<WieldedWeapon>().StopSwingingForAWhile (1.5f + PushForce/90f));
					}
					else{
						StartCoroutine (EnemyScript.LowerMassForSeconds (0.6f - PushForce/90f, 0.15f));
						StartCoroutine (Other.transform.GetComponent<WieldedWeapon>().StopSwingingForAWhile (1.1f + PushForce/90f));
					}
				}
				else if(GemBonusActive){
					StartCoroutine (Other.transform.GetComponent<WieldedWeapon>().StopSwingingForAWhile (PushForce/100f));
				}
			}
			else if (Other.collider.transform.parent.tag == "Player2")							{			// Hit by player 2
				WeaponAudioScript.PlayWeaponOnWeaponSound();
				// The other weapon gets torque against the sign of this weapon's spin, at half the
				// push force, which pushes the blades apart.
				Other.transform.rigidbody2D.AddTorque(-Mathf.Sign(rigidbody2D.angularVelocity)*PushForce*0.5f);
				if(GameMaster.GM.GetGameMode() == "vs"){
					// In "vs" mode the other weapon is also shoved along this weapon's direction
					// of travel. The force is squared speed times push times 0.1, plus AddedForce.
					Other.transform.rigidbody2D.AddForce(rigidbody2D .velocity.normalized*rigidbody2D .velocity.sqrMagnitude*PushForce*0.1f + rigidbody2D .velocity.normalized*AddedForce);
				}
			}
			else if (Other.collider.transform.parent.tag == "Player")																		{		// Hit by player
				Other.transform.rigidbody2D.AddTorque(-Mathf.Sign(rigidbody2D.angularVelocity)*PushForce*0.5f);
				if(GameMaster.GM.GetGameMode() == "vs"){
					Other.transform.rigidbody2D.AddForce(rigidbody2D .velocity.normalized*rigidbody2D .velocity.sqrMagnitude*PushForce*0.1f + rigidbody2D .velocity.normalized*AddedForce);
				}
			}
			
			// Weapon is one of the tags above, so EffectScale here already reflects the clamped
			// hit strength.
			StartCoroutine(EmitSparkParticles(Other.contacts[0].point, EffectScale));
		}
	}
}
