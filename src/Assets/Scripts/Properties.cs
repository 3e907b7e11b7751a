/*
 * Holds the game's fixed tuning numbers in one scene component that other scripts reach through
 * the static PR: hit points, pickup values, XP and score rewards, damage and push multipliers, and
 * weapon motion figures. Most of these values are returned unchanged by plain getters. The
 * exception is SetWeaponProperties, which combines a weapon's base figures with character, game
 * mode and difficulty factors and writes the results into a WieldedWeapon. Awake must have run
 * before any caller reads PR, because every getter is an instance method on the one instance kept
 * there.
 */
using UnityEngine;

public class Properties : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake and null before that; every other script reads the values
	/// through this reference.
	/// </summary>
	public static Properties PR;

	private float HeroHP = 1100;
	private float HeroMana = 1000;
	private float PinkKnightHP = 2400;
	private float NecromancerGeneralHP = 1000;
	
	// ******* SKULLS SKULLS SKULLS
	private int SkullScore = 300;
	
	// collectables
	private float CollectableSmallValue = 90;
	private float CollectableBigValue = 180;
	private float GoldSmallValue = 2;
	private float GoldBigValue = 5;

	// ******* MULTIPLIER MULTIPLIERS
	private float HeroDamageMultiplier = 1.3f;
	private float CoopHeroDamageMultiplier = 1.05f;
	private float VSHeroDamageMultiplier = 0.6f;
	private float SkeletonDamageMultiplier = 0.8f;
	private float BossDamageMultiplier = 0.65f;
	private float NecromancerDamageMultiplier = 1f;
	
	// weapon specific MULTIPLIERS
	private float TwinBladeDamageMultiplier = 0.445f;
	private float ScimitarDamageMultiplier = 0.335f;
	private float BroadSwordDamageMultiplier = 0.375f;
	private float AxeDamageMultiplier = 0.47f;

	// projectiles
	private float FireBallDamage = 25;
	private float ArrowDamage = 120;
	
	// WEAPONS
	// Twin Blade
	private float TwinBladeMaxVelocity = 800f;
	private float TwinBladeRotationForce = 800f;
	private float TwinBladePushForce = 10f;

	// Scimitar
	private float ScimitarMaxVelocity = 820f;
	private float ScimitarRotationForce = 810f;
	private float ScimitarPushForce = 10f;

	// Broad Sword
	private float BroadSwordMaxVelocity = 700f;
	private float BroadSwordRotationForce = 950f;
	private float BroadSwordPushForce = 12f;

	// Axe
	private float AxeMaxVelocity = 695f;
	private float AxeRotationForce = 845f;
	private float AxePushForce = 17f;

	// PUSH POWER MULTIPLIERS
	private float HeroPushPowerMultiplier = 1.6f;
	private float SkeletonPushPowerMultiplier = 0.7f;
	
	// OTEHR MULTIPLIERS
	private float SkeletonScimitarRotAndVelMultiplier = 0.9f;

	// xp gained related to things
	private int XPLevelFinished = 1000;
	private int XPEnemyKilled = 100;
	private int XPSkullDestroyed = 50;
	private int XPBoxDestroyed = 2;
	private int XPBarrelDestroyed = 3;
	private int XPChestDestroyed = 6;

	// only enemies with HP and sword (Skull enemies have their own / 1)
	private float SkeletonHP = 200;
	
	private float BoxHP = 15;
	private float BarrelHP = 20;
	private float ChestHP = 40;
	private float FallingSkullHP = 1;
	private float FloatingSkullHP = 1;
	private float HeroDamageFromFall = 150;

	void Awake ()
	{
		// The first instance is kept in PR. A later instance destroys only this component, not its
		// GameObject, so all values come from the first one.
		if (PR != null) {
			Destroy (this);
		} else {
			PR = this;
		}
	}

	/// <summary>
	/// The XP and score rewards are read-only ints; nothing in this class changes them.
	/// </summary>
	public int GetXPLevelFinished(){return XPLevelFinished;}
	public int GetXPEnemyKilled(){return XPEnemyKilled;}
	public int GetXPSkullDestroyed(){return XPSkullDestroyed;}
	public int GetXPBoxDestroyed(){return XPBoxDestroyed;}
	public int GetXPBarrelDestroyed(){return XPBarrelDestroyed;}
	public int GetXPChestDestroyed(){return XPChestDestroyed;}
	public int GetSkullScore(){return SkullScore;}
	public float GetFireBallDamage(){return FireBallDamage;}
	public float GetArrowDamage(){return ArrowDamage;}

	// last two float arguments - (DifficultyMultiplier = 1f, rotationForceModifier = 1f)
	public void SetWeaponProperties(string WeaponName, string CharacterName, WieldedWeapon WeaponToSet, float DifficultyMultiplier = 1f, float rotationForceModifier = 1f)
	{
		// WeaponName and CharacterName are matched as exact strings, and a WeaponName outside the
		// four weapons sets nothing. This value stays 0 for heroes and is read only inside the
		// Skeleton/Boss branches.
		float BossOrSkeletonDamageMultiplier = 0;
		
		if (CharacterName == "Skeleton") {
			BossOrSkeletonDamageMultiplier = SkeletonDamageMultiplier;
		}
		else if (CharacterName == "Boss") {
			BossOrSkeletonDamageMultiplier = BossDamageMultiplier;
		}
		
		// check which multiplayer mode is in use - 1p / 2p / VS
		if (GameMaster.GM.GetGameMode() == "2p") {
			HeroDamageMultiplier = CoopHeroDamageMultiplier;
		}
		else if (GameMaster.GM.GetGameMode() == "vs") {
			HeroDamageMultiplier = VSHeroDamageMultiplier;
		}
		
		// The scimitar is the only weapon whose velocity cap is set inside the character checks,
		// so an unrecognized CharacterName leaves a scimitar untouched. For a Skeleton at
		// difficulty 1 with modifier 1: cap 820 × 0.9 = 738, force 810 × 0.9 = 729, damage 0.8 ×
		// 0.335 = 0.268, push 10 × 0.7 = 7.
		if (WeaponName == "Scimitar") 
		{
			if (CharacterName == "Skeleton" || CharacterName == "Boss") {
				WeaponToSet.SetAngularVelocityMax(ScimitarMaxVelocity * DifficultyMultiplier * SkeletonScimitarRotAndVelMultiplier);
				WeaponToSet.SetRotationForce(ScimitarRotationForce * DifficultyMultiplier * rotationForceModifier * SkeletonScimitarRotAndVelMultiplier);
				WeaponToSet.SetDamageMultiplier(BossOrSkeletonDamageMultiplier * ScimitarDamageMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(ScimitarPushForce * DifficultyMultiplier * SkeletonPushPowerMultiplier);
			}
			else if (CharacterName == "Hero" || CharacterName == "Hero2") {
				WeaponToSet.SetAngularVelocityMax(ScimitarMaxVelocity * DifficultyMultiplier);
				WeaponToSet.SetRotationForce(ScimitarRotationForce * rotationForceModifier * DifficultyMultiplier * DifficultyMultiplier);
				WeaponToSet.SetDamageMultiplier(HeroDamageMultiplier * ScimitarDamageMultiplier * DifficultyMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(ScimitarPushForce * DifficultyMultiplier * HeroPushPowerMultiplier);
			}
		}
		else if (WeaponName == "BroadSword") 
		{
			// Set before the character check, so it applies for any CharacterName.
			WeaponToSet.SetAngularVelocityMax(BroadSwordMaxVelocity * DifficultyMultiplier);
			
			if (CharacterName == "Skeleton" || CharacterName == "Boss") {
				WeaponToSet.SetDamageMultiplier(BossOrSkeletonDamageMultiplier * BroadSwordDamageMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(BroadSwordPushForce * DifficultyMultiplier * SkeletonPushPowerMultiplier);
				WeaponToSet.SetRotationForce(BroadSwordRotationForce * DifficultyMultiplier * rotationForceModifier);
			}
			else if (CharacterName == "Hero" || CharacterName == "Hero2") {
				WeaponToSet.SetDamageMultiplier(HeroDamageMultiplier * BroadSwordDamageMultiplier * DifficultyMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(BroadSwordPushForce * DifficultyMultiplier * HeroPushPowerMultiplier);
				WeaponToSet.SetRotationForce(BroadSwordRotationForce * rotationForceModifier * DifficultyMultiplier * DifficultyMultiplier);
			}
		}
		else if (WeaponName == "Axe") 
		{
			WeaponToSet.SetAngularVelocityMax(AxeMaxVelocity * DifficultyMultiplier);
			
			// For a Skeleton axe at difficulty 1: damage 0.8 × 0.47 = 0.376, push 17 × 0.7 = 11.9,
			// and rotation 845 × rotationForceModifier.
			if (CharacterName == "Skeleton" || CharacterName == "Boss") {
				WeaponToSet.SetDamageMultiplier(BossOrSkeletonDamageMultiplier * AxeDamageMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(AxePushForce * DifficultyMultiplier * SkeletonPushPowerMultiplier);
				WeaponToSet.SetRotationForce(AxeRotationForce * DifficultyMultiplier * rotationForceModifier);
			}
			else if (CharacterName == "Hero" || CharacterName == "Hero2") {
				WeaponToSet.SetDamageMultiplier(HeroDamageMultiplier * AxeDamageMultiplier * DifficultyMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(AxePushForce * DifficultyMultiplier * HeroPushPowerMultiplier);
				WeaponToSet.SetRotationForce(AxeRotationForce * rotationForceModifier * DifficultyMultiplier * DifficultyMultiplier);
			}
		}
		else if (WeaponName == "TwinBlade") {
			
			WeaponToSet.SetAngularVelocityMax(TwinBladeMaxVelocity * DifficultyMultiplier);
			
			// For a Boss twin blade at difficulty 1: damage 0.65 × 0.445 ≈ 0.289, and push 10 ×
			// 0.7 = 7.
			if (CharacterName == "Skeleton" || CharacterName == "Boss") {
				WeaponToSet.SetDamageMultiplier(BossOrSkeletonDamageMultiplier * TwinBladeDamageMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(TwinBladePushForce * DifficultyMultiplier * SkeletonPushPowerMultiplier);
				WeaponToSet.SetRotationForce(TwinBladeRotationForce * DifficultyMultiplier * rotationForceModifier);
			}
			else if (CharacterName == "Hero" || CharacterName == "Hero2") {
				WeaponToSet.SetDamageMultiplier(HeroDamageMultiplier * TwinBladeDamageMultiplier * DifficultyMultiplier * DifficultyMultiplier);
				WeaponToSet.SetRotationForce(TwinBladeRotationForce * rotationForceModifier * DifficultyMultiplier * DifficultyMultiplier);
				WeaponToSet.SetPushForce(TwinBladePushForce * DifficultyMultiplier * HeroPushPowerMultiplier);
			}
		}
	}

	/// <summary>
	/// Plain getters. Apart from HeroDamageMultiplier, which has no getter, no private value here
	/// changes after load.
	/// </summary>
	public float GetHeroDamageFromFall(){ return HeroDamageFromFall;}
	public float GetHeroHP() { return HeroHP; }
	public float GetHeroMana() { return HeroMana; }
	public float GetPinkKnightHP() { return PinkKnightHP; }
	public float GetNecromancerHP() { return NecromancerGeneralHP; }
	public float GetBoxHP() { return BoxHP; }
	public float GetBarrelHP() { return BarrelHP; }
	public float GetChestHP() { return ChestHP; }
	public float GetSkeletonHP() { return SkeletonHP; }
	public float GetFallingSkullHP() { return FallingSkullHP; }
	public float GetFloatingSkullHP() { return FloatingSkullHP; }
	public float GetCollectableSmallValue() { return CollectableSmallValue; }
	public float GetCollectableBigValue() { return CollectableBigValue; }
	public float GetGoldSmallValue() { return GoldSmallValue; }
	public float GetGoldBigValue() { return GoldBigValue; } 
}
