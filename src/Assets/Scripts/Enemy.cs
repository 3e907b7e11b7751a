/*
 * Drives one pooled melee enemy: it picks a hero to chase, turns its sprites and weapon swing
 * toward that target, takes hits with a short red-tinted window in which further hits are ignored,
 * and falls into a ragdoll on death. Start runs SetStartVars, which caches child sprites, heroes
 * and the parent launcher. Update then steers, times the damage tint or the corpse, checks for
 * falling off the level and re-picks a target every 2.5 s. ReturnToLauncher resets a dead or
 * fallen enemy: OnEnable restores positions and health, then BeDestroyed undoes the ragdoll
 * physics and hands the object back to its launcher by index.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	
	// Assign Layer to body parts and use "begin edge exclusive" melee weapons
	public Collider2D[] CharacterColliders;
	/// <summary>
	/// BeDestroyed puts OriginalPhysicsMaterial back on every CharacterColliders entry, and
	/// EnterRagdollMode replaces it with PhysicsMaterialInRagDoll.
	/// </summary>
	public PhysicsMaterial2D OriginalPhysicsMaterial;
	public PhysicsMaterial2D PhysicsMaterialInRagDoll;
	
	private Properties PropertiesScript;
		
	private Transform WeaponObject;
	private WieldedWeapon WeaponWieldedByEnemyScript; // use it to call functions on the enemies weapon
	private tk2dSprite OwnSprite;
	
	private GameObject HeroObject;
	private Hero HeroScript;
	private GameObject Hero2Object;
	private Hero Hero2Script;
	/// <summary>
	/// The object the enemy faces. DecideTarget chooses it again every cycle, and in mission type 2
	/// it can be the pink knight.
	/// </summary>
	private GameObject TargetHero;
	
	/// <summary>
	/// The pool that owns this enemy, taken from the parent transform. If it is null, a dead enemy
	/// is never recycled and a fall below the level is ignored.
	/// </summary>
	private LevelObjectLauncher LauncherParent;
	
	private Transform HeadTransform;
	private tk2dSprite HeadSprite;
	private Transform LeftBoot;
	private tk2dSprite LeftBootSprite;
	private Transform RightBoot;
	private tk2dSprite RightBootSprite;
	
	private Transform GauntletObject;
	private tk2dSprite GauntletSprite;
	
	/// <summary>
	/// ChooseRandomWeapon fills this list with every WieldedWeapon child, including inactive ones,
	/// the first time it runs. This array and WeaponScriptsArray share indexes.
	/// </summary>
	private Transform[] WeaponsArray;
	private WieldedWeapon[] WeaponScriptsArray;
	private bool AlreadyWieldingWeapon;
	
	/// <summary>
	/// Extra sprites for officer enemies. A non-empty array makes IsOfficer true, and each entry is
	/// flipped and tinted along with the body.
	/// </summary>
	public tk2dSprite[] OfficerSprites;
	private bool IsOfficer;
	
	private float TakeDamageCounter;
	/// <summary>
	/// Seconds the red tint lasts, during which TakeDamage ignores further hits.
	/// </summary>
	private float TakeDamageCounterMax = 0.5f;
	private bool TakingDamage;
	private Color OriginalColor;
	private Color TakingDamageColor = new Color(255,0,0,255);
	
	private float DeadCounter;
	/// <summary>
	/// Seconds a corpse stays before it is returned to its launcher.
	/// </summary>
	private float DeadCounterMax = 5.0f;
	private bool IsDead;
		
	/// <summary>
	/// Counts down to the next DecideTarget. Because it starts at 0, a decision happens on the
	/// first Update.
	/// </summary>
	private float DecisionCounter;
	private float DecisionCounterMax = 2.5f;
	/// <summary>
	/// This enemy's slot in the launcher's pool, set through SetIndexInArray and passed back in
	/// BeDestroyed.
	/// </summary>
	private int IndexInArray;
	
	private float DifficultyMultiplier = 0.9f;
	
	/// <summary>
	/// Cubed into Skeleton HP. At 1.0 the factor is 1, so the HP is unchanged.
	/// </summary>
	private float ScaleMultiplier = 1.0f;
	
	private float HP;
	/// <summary>
	/// OnEnable restores HP to this value. SetStartVars sets it after the type and officer bonuses
	/// are applied.
	/// </summary>
	private float HPMax;
	
	private ActivateTheRightLevel ActivateTheRightLevelScript;
	
	/// <summary>
	/// Set by ForceDirectionAwayFormTarget to stop Update turning toward the target. The next
	/// DecideTarget clears it.
	/// </summary>
	private bool ForcedDirectionActive;

	/// <summary>
	/// ChooseRandomWeapon matches these names against the names of the weapon child objects.
	/// </summary>
	private string[] WeaponNames = new string[] { "Scimitar", "BroadSword", "Axe", "TwinBlade" };
	/// <summary>
	/// Set from outside through SetHasBeenHitByAPlayer. While it is set, a fall counts as a cliff
	/// push. ReturnToLauncher clears it.
	/// </summary>
	private bool HasBeenHitByAPlayer;
	
	void Start () {
		SetStartVars();
	}
	
	/// <summary>
	/// While alive, Update steers and times the hit tint. Once dead, only the corpse timer runs.
	/// Fall checks and target decisions happen in both states.
	/// </summary>
	void Update () {
		if (!IsDead) {
			if (!ForcedDirectionActive) {
				CheckForTargetHeroDirection();
			}
			TakeDamageCounterHandler();
		} else {
			DeadCounterHandler();
		}
		
		CheckForFall();
		DecisionHandler();
	}
	
	/// <summary>
	/// Runs when the pooled object is enabled and again from ReturnToLauncher. Each child that is
	/// not on the EnemyWeapon layer goes back to its parent's origin with no rotation, and health
	/// and the dead flag are reset.
	/// </summary>
	void OnEnable () {
		// reset values
		Transform[] childTransforms = GetComponentsInChildren<Transform>();
		foreach (Transform child in childTransforms) {
			// don't reset the object that dropped the weapon
			if (child.gameObject.layer != LayerMask.NameToLayer("EnemyWeapon")) {
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.Euler(Vector3.zero);
			}
		}
		// Restore Health
		HP = HPMax;
		IsDead = false;
	}
	
	/// <summary>
	/// When the squared speed is above 250 (about 15.8 units/s), a force of 50 pushes against the
	/// velocity each physics step. This damps the motion but sets no hard limit.
	/// </summary>
	void FixedUpdate () {
		// if moving too fast
		if (rigidbody2D.velocity.sqrMagnitude > 250) {
			rigidbody2D.AddForce(new Vector2(-rigidbody2D.velocity.x, -rigidbody2D.velocity.y).normalized * 50);
		}
	}
	
	private void DecisionHandler () {
		if (DecisionCounter <= 0 ) {
			DecideTarget();
			DecisionCounter = DecisionCounterMax;
		} else {
			DecisionCounter -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Turns the enemy away from its target by flipping its sprites and its swing.
	/// CheckForTargetHeroDirection stays blocked until the next DecideTarget clears the flag, which
	/// takes at most 2.5 s.
	/// </summary>
	public void ForceDirectionAwayFormTarget () {
		SwitchSpriteDirection();
		WeaponWieldedByEnemyScript.ChangeSwingDirection();
		ForcedDirectionActive = true;
	}
	
	public bool GetIsDead () {
		return IsDead;
	}
	
	/// <summary>
	/// In mission type 2 there is a 20% chance to chase the pink knight. Otherwise, including when
	/// that roll fails, single-player always picks hero one and two-player picks whichever hero is
	/// alive. With both heroes alive or both dead, a second coin flip chooses. Hero2Script is only
	/// read after the 1p branch, so it is never touched in single-player.
	/// </summary>
	private void DecideTarget () {
		
		float TargetHandler = Random.Range(0.0f, 1.0f);
		if (GameMaster.GM.GetMissionType() == 2 && TargetHandler < 0.2f) {
			TargetHero = GameObject.FindWithTag("PinkKnight");
		}
		else if (GameMaster.GM.GetGameMode() == "1p") {
			TargetHero = HeroObject;
		} else if (!HeroScript.GetIsDead() && Hero2Script.GetIsDead()) {
			TargetHero = HeroObject;
		} else if (HeroScript.GetIsDead() && !Hero2Script.GetIsDead()) {
			TargetHero = Hero2Object;
		} else {
			TargetHandler = Random.Range(0.0f, 1.0f);
			if (TargetHandler <= 0.5f) {
				TargetHero = HeroObject;
			} else if (TargetHandler > 0.5f) {
				TargetHero = Hero2Object;
			}
		}
		
		// A new target decision ends any forced facing, so Update turns toward the target again.
		if (ForcedDirectionActive) {
			ForcedDirectionActive = false;
		}
	}
	
	/// <summary>
	/// Turning depends on the sign of the weapon's swing multiplier. The enemy flips when the
	/// target is to its left and the multiplier is negative, or to its right and the multiplier is
	/// positive. A target at the same x causes no flip.
	/// </summary>
	private void CheckForTargetHeroDirection () {
		if (TargetHero.transform.position.x < transform.position.x && WeaponWieldedByEnemyScript.GetAngVelDirectionMultiplier() < 0) {
			WeaponWieldedByEnemyScript.ChangeSwingDirection();
			SwitchSpriteDirection();
		} else if (TargetHero.transform.position.x > transform.position.x && WeaponWieldedByEnemyScript.GetAngVelDirectionMultiplier() > 0) {
			WeaponWieldedByEnemyScript.ChangeSwingDirection();
			SwitchSpriteDirection();
		}
	}
	
	public WieldedWeapon GetWeaponWieldedByEnemyScript () {
		return WeaponWieldedByEnemyScript;
	}
	
	public float GetDifficultyMultiplier() {
		return DifficultyMultiplier;
	}
	
	/// <summary>
	/// Mirrors the enemy by negating the x scale of the body, head, boots and officer sprites. The
	/// gauntlet is not flipped here.
	/// </summary>
	public void SwitchSpriteDirection () {
		OwnSprite.scale = new Vector3(-OwnSprite.scale.x, OwnSprite.scale.y, OwnSprite.scale.z);
		HeadSprite.scale = new Vector3(-HeadSprite.scale.x, HeadSprite.scale.y, HeadSprite.scale.z);
		LeftBootSprite.scale = new Vector3(-LeftBootSprite.scale.x, LeftBootSprite.scale.y, LeftBootSprite.scale.z);
		RightBootSprite.scale = new Vector3(-RightBootSprite.scale.x, RightBootSprite.scale.y, RightBootSprite.scale.z);
		for (int counter = 0; counter < OfficerSprites.Length; counter++) {
			OfficerSprites[counter].scale = new Vector3(-OfficerSprites[counter].scale.x, OfficerSprites[counter].scale.y, OfficerSprites[counter].scale.z);
		}
	}
	
	/// <summary>
	/// The order of steps matters. The weapon script is needed before the gauntlet lookup, the
	/// heroes before DecideTarget, and OriginalColor before ChooseRandomWeapon tints the new
	/// gauntlet. Children named Head, LeftBoot and RightBoot, and a Gauntlet under the weapon, must
	/// exist.
	/// </summary>
	private void SetStartVars () {
		PropertiesScript = Camera.main.GetComponent<Properties>();
		
		// Takes the first WieldedWeapon found among the active children. For a boss,
		// ChooseRandomWeapon replaces it further down.
		WeaponWieldedByEnemyScript = GetComponentInChildren<WieldedWeapon>();
		
		HeroObject = GameObject.FindWithTag("Player");
		HeroScript = HeroObject.GetComponent<Hero>();
		// The second hero is only looked up outside single-player, so Hero2Object and Hero2Script
		// stay null in 1p.
		if (GameMaster.GM.GetGameMode() != "1p") {
			Hero2Object = GameObject.FindWithTag("Player2");
			Hero2Script = Hero2Object.GetComponent<Hero>();
		}
		OwnSprite = GetComponent<tk2dSprite>();
		HeadTransform = transform.FindChild("Head");
		HeadSprite = HeadTransform.GetComponent<tk2dSprite>();
		LeftBoot = transform.FindChild("LeftBoot");
		LeftBootSprite = LeftBoot.GetComponent<tk2dSprite>();
		RightBoot = transform.FindChild("RightBoot");
		RightBootSprite = RightBoot.GetComponent<tk2dSprite>();
		GauntletObject = WeaponWieldedByEnemyScript.transform.FindChild("Gauntlet");
		GauntletSprite = GauntletObject.GetComponent<tk2dSprite>();
		
		OriginalColor = OwnSprite.color;
		GauntletSprite.color = OriginalColor;
		
		IsOfficer = OfficerSprites.Length > 0; // an officer wears its officer sprites
		
		// if based on type -> skeleton... etc
		if (gameObject.name == "Skeleton") {
			HP = PropertiesScript.GetSkeletonHP() * ScaleMultiplier * ScaleMultiplier * ScaleMultiplier; // cubic multiplier volume calculation
			// An officer gets 1.8 times the skeleton HP. With skeleton HP 100 and ScaleMultiplier
			// 1.0, that is 100 for a normal skeleton and 180 for an officer.
			if (IsOfficer) {
				HP *= 1.8f;
			}
		} else if (GetIsBoss()) {
			// A boss takes its HP straight from Properties, with no scale or officer factor. Any
			// name other than Skeleton or Boss leaves HP at its current value, which HPMax then
			// copies.
			HP = PropertiesScript.GetNecromancerHP();
		}
		
		HPMax = HP; // set the upper limit on HP
		
		// Requires a parent transform. A parent without a LevelObjectLauncher gives null, which
		// the corpse and fall handlers check for.
		LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>();
		
		DecideTarget();
		
		ActivateTheRightLevelScript = GameObject.Find("LevelSpecificObjects").GetComponent<ActivateTheRightLevel>();

		// Only a boss changes weapon here, using the weapon name that BossParent supplies.
		if (GetIsBoss()) {
			ChooseRandomWeapon();
		}
	}
	
	public bool GetTakingDamage () {
		return TakingDamage;
	}
	
	/// <summary>
	/// Counts up while the tint is active. After 0.5 s, every tinted sprite, gauntlet included,
	/// returns to OriginalColor and hits are accepted again. Update only runs this while the enemy
	/// is alive, so a killing blow leaves the tint and the ignore flag set until the enemy is alive
	/// again.
	/// </summary>
	private void TakeDamageCounterHandler () {
		if (TakingDamage) {
			if (TakeDamageCounter >= TakeDamageCounterMax) {
				TakingDamage = false;
				OwnSprite.color = OriginalColor;
				HeadSprite.color = OriginalColor;
				LeftBootSprite.color = OriginalColor;
				RightBootSprite.color = OriginalColor;
				GauntletSprite.color = OriginalColor;
				for (int counter = 0; counter < OfficerSprites.Length; counter++) {
					OfficerSprites[counter].color = OriginalColor;
				}
				TakeDamageCounter = 0;
			} else {
				TakeDamageCounter += Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// A hit that lands while the tint is active is dropped entirely, including its push and
	/// damage. Otherwise the enemy is tinted and pushed, the camera may shake, and Damage is
	/// subtracted. When HP reaches zero or below, the kill is counted and the enemy ragdolls; for a
	/// boss, the level ends in victory.
	/// </summary>
	public void TakeDamage (float Damage, float pushPower, GameObject Inflictor, bool HeadShot = false, bool UseCamShake = true) {
	
		if (!TakingDamage) {
			TakingDamage = true;
			
			OwnSprite.color = TakingDamageColor;
			HeadSprite.color = TakingDamageColor;
			LeftBootSprite.color = TakingDamageColor;
			RightBootSprite.color = TakingDamageColor;
			GauntletSprite.color = TakingDamageColor;
			for (int counter = 0; counter < OfficerSprites.Length; counter++) {
				OfficerSprites[counter].color = TakingDamageColor;
			}
			
			// The push direction points from the inflictor to the enemy, flattened to 2D.
			Vector3 ForceVector = (transform.position - Inflictor.transform.position).normalized;
			Vector2 ForceVector2 = new Vector2(ForceVector.x, ForceVector.y);
			
			// add upforce if on top of object
			float upForce = 1000;
			if (Inflictor.transform.position.y < transform.position.y) {
				// The extra force acts along the same push direction, scaled by how far below the
				// enemy the inflictor is. Half a unit below gives 500 and 2 units below gives
				// 2000; an inflictor level with or above the enemy keeps 1000.
				upForce *= transform.position.y - Inflictor.transform.position.y;
			}
			
			rigidbody2D.AddForce(ForceVector2 * pushPower + ForceVector2 * upForce);
			
			// camera shake multiplier
			float cameraShakeMultiplier = Damage / 1000;
			
			if (UseCamShake) {
				GameMaster.GM.ShakeFXOnHit(1.0f + cameraShakeMultiplier);
			}
	
			HP-=Damage;
			
			if (HP <= 0) {
				CountKill(Inflictor);
				EnterRagdollMode();

				if (GetIsBoss()) {
					GameMaster.GM.BossLevelVictory();
				}
			}
		
			StartCoroutine(GameMaster.GM.LowerVolumeForAMoment(0.5f, 0.65f));
		}
	}
	
	/// <summary>
	/// Frees rotation, marks the enemy dead, and turns off the weapon and its skull power. It also
	/// doubles every hinge joint limit so the limbs swing wider; BeDestroyed halves them again.
	/// </summary>
	private void EnterRagdollMode () {
		
		rigidbody2D.fixedAngle = false;
		IsDead = true;
		WeaponWieldedByEnemyScript.Deactivate();
		WeaponWieldedByEnemyScript.DeactivateSkullPower();
		
		// use right physics material
		for (int e = 0; e < CharacterColliders.Length; e++) {
			CharacterColliders[e].enabled = false;
			CharacterColliders[e].sharedMaterial = PhysicsMaterialInRagDoll;
			CharacterColliders[e].enabled = true;
		}
		
		// make the character more wild when dying
		HingeJoint2D[] hingeJoints = transform.GetComponentsInChildren<HingeJoint2D>();
		foreach (HingeJoint2D hinge in hingeJoints) {
			JointAngleLimits2D limit = hinge.limits;
			// For example, limits of -30 to 30 degrees become -60 to 60.
			limit.max *= 2.0f;
			limit.min *= 2.0f;
			hinge.limits = limit;
		}
		
		ActivateTheRightLevelScript.AddToDMCounter();
	}
	
	/// <summary>
	/// Undoes the ragdoll state in steps. It resets the corpse timer, stops and straightens every
	/// child body, halves the hinge limits (the reverse of EnterRagdollMode's doubling), and locks
	/// rotation. It then restores the original collider material and root rotation and calls the
	/// launcher with this object's pool index.
	/// </summary>
	private void BeDestroyed () {
		DeadCounter = 0;
		
		Rigidbody2D[] rigidBody2D = transform.GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D rigid in rigidBody2D) {
			rigid.velocity = Vector2.zero;
			rigid.angularVelocity = 0;

			// To reset child object rotations in ragdoll mode
			rigid.isKinematic = true;
			rigid.transform.rotation = Quaternion.identity;
			rigid.isKinematic = false;
		}
		
		HingeJoint2D[] hingeJoints = transform.GetComponentsInChildren<HingeJoint2D>();
		foreach (HingeJoint2D hinge in hingeJoints) {
			JointAngleLimits2D limit = hinge.limits;
			limit.max *= 0.5f;
			limit.min *= 0.5f;
			hinge.limits = limit;
		}
		
		rigidbody2D.fixedAngle = true;
		
		// use right physics material
		for(int counter = 0; counter < CharacterColliders.Length; counter++) {
			CharacterColliders[counter].enabled = false;
			CharacterColliders[counter].sharedMaterial = OriginalPhysicsMaterial;
			CharacterColliders[counter].enabled = true;
		}
			
		transform.rotation = Quaternion.Euler(Vector3.zero);
		LauncherParent.DeactivateProjectile(this.gameObject, IndexInArray);
	}

	public void SetIndexInArray (int index) {
		IndexInArray = index;
	}

	public float GetScaleMultiplier () {
		return ScaleMultiplier;
	}

	/// <summary>
	/// Boss status depends only on the object's name being exactly Boss.
	/// </summary>
	public bool GetIsBoss () {
		return gameObject.name == "Boss";
	}

	public void SetHasBeenHitByAPlayer () {
		HasBeenHitByAPlayer = true;
	}

	// a boss wields its own weapon, the others one of the four by chance
	public void ChooseRandomWeapon () {
		// The weapon list is built only once. Passing true to GetComponentsInChildren also finds
		// inactive children, so weapons hidden by an earlier choice are still found.
		if (WeaponsArray == null) {
			WeaponScriptsArray = GetComponentsInChildren<WieldedWeapon>(true);
			WeaponsArray = new Transform[WeaponScriptsArray.Length];
			for (int i = 0; i < WeaponScriptsArray.Length; i++) {
				WeaponsArray[i] = WeaponScriptsArray[i].transform;
			}
		}

		// Picks one of the four names with equal chance. Random.Range with ints excludes the upper
		// bound, so the index is 0 to 3.
		string chosenWeaponName = WeaponNames[Random.Range(0, WeaponNames.Length)];
		if (GetIsBoss()) {
			chosenWeaponName = FindObjectOfType<BossParent>().GetBossWeaponName();
		}

		for (int i = 0; i < WeaponsArray.Length; i++) {
			// Only the child whose name equals the chosen one stays active. If none matches, all
			// are hidden and the previous weapon script is kept.
			WeaponsArray[i].gameObject.SetActive(WeaponsArray[i].name == chosenWeaponName);
			if (WeaponsArray[i].name == chosenWeaponName) {
				WeaponWieldedByEnemyScript = WeaponScriptsArray[i];
			}
		}

		// The gauntlet belongs to the chosen weapon, so it is looked up again and given the body's
		// OriginalColor.
		GauntletObject = WeaponWieldedByEnemyScript.transform.FindChild("Gauntlet");
		GauntletSprite = GauntletObject.GetComponent<tk2dSprite>();
		GauntletSprite.color = OriginalColor;

		WeaponWieldedByEnemyScript.Activate();
		WeaponWieldedByEnemyScript.StartSwinging();
	}

	// the mission is won: the enemies left fall down with a push
	public void InstantDeath (float pushPower) {
		// Kills without scoring and without the damage tint. HP is zeroed and the body is launched
		// mostly upward, with x drawn from -0.5 to 0.5 before normalising; for example, (0.5, 1)
		// becomes about (0.45, 0.89) times pushPower. An enemy that is already dead is left alone.
		if (!IsDead) {
			HP = 0;
			rigidbody2D.AddForce(new Vector2(Random.Range(-0.5f, 0.5f), 1f).normalized * pushPower);
			EnterRagdollMode();
		}
	}

	/// <summary>
	/// Coroutine that scales the mass for the given seconds of scaled game time, checking once per
	/// frame, then restores the mass captured at the start.
	/// </summary>
	public IEnumerator LowerMassForSeconds (float massMultiplier, float seconds) {
		float originalMass = rigidbody2D.mass;
		rigidbody2D.mass = originalMass * massMultiplier;

		float StartTime = Time.time;
		while (Time.time < StartTime + seconds) {
			yield return null;
		}

		rigidbody2D.mass = originalMass;
	}

	private void CountKill (GameObject inflictor) {
		// Only kills from the two hero weapon layers add XP and count toward the kill total, and
		// the weapon's parent becomes the final zoom target. Deaths from any other source are not
		// counted.
		if (inflictor.layer == LayerMask.NameToLayer("HeroWeapon") || inflictor.layer == LayerMask.NameToLayer("Hero2Weapon")) {
			ScoreUI.SUI.AddScore(PropertiesScript.GetXPEnemyKilled(), transform.position, true);
			GameMaster.GM.AddOneToKillCounter(transform.position, true);
			GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(inflictor.transform.parent.gameObject);
		}
	}

	// the dead go back to their launcher and are ready for the next launch
	private void DeadCounterHandler () {
		// Without a launcher, the corpse is never recycled.
		if (LauncherParent == null) {
			return;
		}

		// Once the enemy has been dead for 5 s (DeadCounterMax), the corpse is reset and returned.
		DeadCounter += Time.deltaTime;
		if (DeadCounter >= DeadCounterMax) {
			ReturnToLauncher();
		}
	}

	/// <summary>
	/// Runs whether the enemy is alive or dead. Below y = -10 the enemy is recycled at once, and
	/// counts as pushed off a cliff only if a player had hit it.
	/// </summary>
	private void CheckForFall () {
		if (transform.position.y <= -10 && LauncherParent != null) {
			if (HasBeenHitByAPlayer) {
				GameMaster.GM.AddEnemiesPushedOffACliff();
			}
			ReturnToLauncher();
		}
	}

	/// <summary>
	/// OnEnable first resets child positions and health, then BeDestroyed clears the physics and
	/// hands the object to the launcher. The hit flag is cleared so the next life starts unmarked.
	/// </summary>
	private void ReturnToLauncher () {
		HasBeenHitByAPlayer = false;
		OnEnable();
		BeDestroyed();
	}
}
