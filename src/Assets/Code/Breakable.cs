/*
 * Tracks hit points for a destructible level object and handles its destruction. Starting HP comes
 * from the camera's Properties component, picked by the GameObject's name. TakeDamage tints the
 * sprite red, pushes the body away from the inflictor and subtracts damage, then ignores further
 * hits until TakeDamageCounterHandler clears the flag in Update. Reaching zero HP, or falling
 * below y = -10, runs BeDestroyed. BeDestroyed restores HP, may launch collectables when a hero
 * weapon did the kill, and returns the object to its parent launcher under the index given by
 * SetIndexInArray.
 */
using UnityEngine;

public class Breakable : MonoBehaviour {

	/// <summary>
	/// Length of the hit window in seconds. The counter is compared before it is increased, so the
	/// window lasts this long plus about one frame.
	/// </summary>
	private float TakeDamageCounterMax = 0.15f;
	private Color TakingDamageColor = new Color(255f, 0f, 0f, 255f);
	
	private Properties PropertiesScript;
	
	private tk2dSprite OwnSprite;
	private LevelObjectLauncher LauncherParent;
	
	private GameObject CollectablesLauncherObject;
	private LevelObjectLauncher CollectablesLauncher;
	
	private float TakeDamageCounter = 0f;
	private bool TakingDamage = false;
	
	/// <summary>
	/// Stays -1 until the launcher calls SetIndexInArray, and is passed back unchanged to
	/// DeactivateProjectile.
	/// </summary>
	private int IndexInArray = -1;
	
	private float HP;
	private float HPMax;
	
	private ActivateTheRightLevel ActivateTheRightLevelScript;
	
	void Start () {
		SetStartVars();
	}
	
	void Update () {
		TakeDamageCounterHandler();
		
		CheckForFall();
	}
	
	//-------------------------------
	//Setter and Getter
	
	void SetStartVars()
	{
		PropertiesScript = Camera.main.GetComponent<Properties>();
		
		OwnSprite = GetComponent<tk2dSprite>();
		
		// Names that match none of these four leave HP at its default 0, so the first accepted hit
		// destroys the object.
		if(this.gameObject.name == "Box")
		{
			HP = PropertiesScript.GetBoxHP();
		}
		else if(this.gameObject.name == "Barrel")
		{
			HP = PropertiesScript.GetBarrelHP();
		}
		else if(this.gameObject.name == "Chest")
		{
			HP = PropertiesScript.GetChestHP();
		}
		else if(this.gameObject.name == "Skull")
		{
			HP = PropertiesScript.GetFallingSkullHP();
		}
		
		// Kept so that BeDestroyed can refill HP if the same instance is launched again.
		HPMax = HP;
		
		// The parent transform must carry a LevelObjectLauncher, because BeDestroyed hands the
		// object back to it.
		LauncherParent = this.transform.parent.GetComponent<LevelObjectLauncher>();
		
		CollectablesLauncherObject = GameObject.Find("CollectablesParent");
		CollectablesLauncher = CollectablesLauncherObject.GetComponent<LevelObjectLauncher>();
		
		ActivateTheRightLevelScript = GameObject.Find("LevelSpecificObjects").GetComponent<ActivateTheRightLevel>();
	}
	
	public bool GetTakingDamage()
	{
		return TakingDamage;
	}
	
	//-------------------------------
	
	void CheckForFall()
	{
		// The object itself is passed as Destroyer, so a fall drops loot only if its own layer is
		// a hero weapon layer.
		if(transform.position.y <= -10)
		{
			BeDestroyed(this.gameObject);
		}
	}
	
	//---------------------------
	
	public void SetIndexInArray(int Index)
	{
		IndexInArray = Index;
	}
	
	void TakeDamageCounterHandler()
	{
		if(TakingDamage)
		{
			// Once the timer runs out, the sprite goes back to white and the timer is reset for
			// the next hit.
			if(TakeDamageCounter >= TakeDamageCounterMax)
			{
				TakingDamage = false;
				OwnSprite.color = new Color(255f, 255f, 255f, 255f);
				TakeDamageCounter = 0f;
			}
			else
			{
				TakeDamageCounter += Time.deltaTime;
			}
		}
	}
	
	public void TakeDamage(float Damage, float PushPower, GameObject inflictor)
	{
		// Skulls cannot be damaged by enemy weapons. Any hit from that layer returns before the
		// tint, the push or the HP loss.
		if(this.gameObject.name == "Skull" && inflictor.layer == LayerMask.NameToLayer("EnemyWeapon"))
		{
			return;
		}
	
		// While TakingDamage is set, hits are dropped completely, including their push force.
		if(!TakingDamage)
		{
			if(!(this.gameObject.name == "Skull" && inflictor.layer == LayerMask.NameToLayer("EnemyWeapon")))
			{
				TakingDamage = true;
				
				OwnSprite.color = TakingDamageColor;
				
				// The push points from the inflictor to this object. If the two positions
				// coincide, the normalized vector is zero and no force is applied.
				Vector3 PushDirVector = (this.transform.position - inflictor.transform.position).normalized;
				Vector2 PushForceVector = new Vector2(PushDirVector.x, PushDirVector.y);
				
				this.rigidbody2D.AddForce(PushForceVector*PushPower);
				
				HP -= Damage;
				
				if(HP <= 0)
				{
					// A Skull scores and counts toward the skull counter only while the mission
					// has not failed.
					if(this.gameObject.name == "Skull" && GameMaster.GM.GetMissionFailed() == false)
					{
						ScoreUI.SUI.AddScore(Properties.PR.GetSkullScore(), this.transform.position, true);
						ActivateTheRightLevelScript.AddToSkullCounter();
					}
					else if(this.gameObject.name != "Skull" && GameMaster.GM.GetMissionType() == 3)
					{
						// In mission type 3 the weapon's parent object is recorded, so the
						// inflictor must have a parent transform.
						GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(inflictor.transform.parent.gameObject);
					}
					
					BeDestroyed(inflictor);
				}
			}
		}
	}
	
	void BeDestroyed(GameObject Destroyer)
	{
		// HP is refilled before the object goes back to its launcher, so a reused instance starts
		// at full health.
		HP = HPMax;
	
		// Only kills on the HeroWeapon or Hero2Weapon layer can drop collectables. Skulls never
		// drop anything.
		if(Destroyer.layer == LayerMask.NameToLayer("HeroWeapon") || Destroyer.layer == LayerMask.NameToLayer("Hero2Weapon"))
		{
			if(this.gameObject.name != "Skull")
			{
				GameMaster.GM.AddDestroyedContainer();
				
				// Stays 0 for any other non-Skull name, which leads to the richest drop set.
				float RandomVal = 0;
				
				if(this.gameObject.name == "Chest")
				{
					RandomVal = Random.Range(0f, 4f);
				}
				else if(this.gameObject.name == "Barrel")
				{
					RandomVal = Random.Range(1f, 6f);
				}
				else if(this.gameObject.name == "Box")
				{
					RandomVal = Random.Range(2f, 7f);
				}
				
				// Each whole-number band of RandomVal chooses a drop set, and lower bands give
				// more and bigger items. Chests roll 0–4, Barrels 1–6 and Boxes 2–7, so rolls of 6
				// or more (Barrels and Boxes only) drop nothing. Example: a Box roll of 3.4 lands
				// in the band below 4 and launches GoldBig and GemSmall.
				if(RandomVal < 1f)
				{
					CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1f);
					CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1f);
					CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1f);
				}
				else if(RandomVal < 2f)
				{
					if(RandomVal < 1f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
					else if(RandomVal < 1f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1f);
					}
					else
					{
						// Reached by any roll from 1 up to below 2, for example a Barrel roll of
						// 1.3.
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
					}
				}
				else if(RandomVal < 3f)
				{
					if(RandomVal < 2f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
					else if(RandomVal < 2f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
					else
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
					}
				}
				else if(RandomVal < 4f)
				{
					if(RandomVal < 3f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
					else if(RandomVal < 3f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
					}
					else if(RandomVal < 3f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
					else if(RandomVal < 3f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
					}
					else if(RandomVal < 3f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
					}
					else
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
					}
				}
				else if(RandomVal < 5f)
				{
					if(RandomVal < 4f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
					else if(RandomVal < 4f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
					}
					else
					{
						// Rolls from 4 up to below 5 drop two small items. A Chest roll of exactly
						// 4 lands here.
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
				}
				else if(RandomVal < 6f)
				{
					if(RandomVal < 5f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1f);
					}
					else if(RandomVal < 5f)
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1f);
					}
					else
					{
						CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1f);
					}
				}
			}
		}
		
		// Runs on every destruction path, whether or not anything dropped.
		LauncherParent.DeactivateProjectile(this.gameObject, IndexInArray);
	}
}
