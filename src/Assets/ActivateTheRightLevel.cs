/*
 * Sets up the scene for the current level and tracks its mission counters. On Start it enables
 * only the level folder that matches GameMaster's zero-based level index and finds that level's
 * markers by name. It hands the spawn limits to the launchers and the start positions to both
 * heroes. SetDeathMatchCounter or SetSkullsAmountCounter must run before the matching Add method,
 * because they set the goal and zero the count. StartGroundPhysics depends on the ground list that
 * Start collects.
 */
using UnityEngine;

public class ActivateTheRightLevel : MonoBehaviour {

	private LauncherHandler LauncherHandlerScript;
	private LevelObjectLauncher EnemiesLauncherScript;

	/// <summary>
	/// Matched to this transform's children by position: entry i belongs to child i. It needs at
	/// least as many entries as there are children.
	/// </summary>
	public GameObject[] LevelFolders = new GameObject[0];
	private int CurrentLevelIndex;
	private GameObject CamLimitL, CamLimitR, SpawnLimitL, SpawnLimitR;

	private GameObject[] GroundObjectsInUse;

	private Hero HeroScript, Hero2Script;
	private GameObject HeroPositionObject, Hero2PositionObject;

	// Quest Counters with level specific needs
	public tk2dTextMesh DeathMatchCounterTextMesh;
	public tk2dTextMesh SkullCounterTextMesh;
	private int SkullsDestroyed;
	private int SkullsNeededToWinMission;
	private int EnemiesAmount;
	private int EnemiesAmountMax;

	void Start () {
		SetStartVars();
	}

	// Death Match

	public void AddToDMCounter()
	{
		// Once the mission has ended the count stops rising, but the threshold checks below still
		// run on every call.
		if(!GameMaster.GM.GetMissionEnded())
		{
			EnemiesAmount += 1;
			// With a goal of 10, the third kill displays 7.
			DeathMatchCounterTextMesh.text = "" + (EnemiesAmountMax - EnemiesAmount);
			DeathMatchCounterTextMesh.gameObject.GetComponent<ScaleUpEffect>().StartScaleEffect();
		}
		
		// With a goal of 10, the 9th kill takes the branch below for mission types 1 and 2, and
		// the 10th reports all enemies defeated.
		if(EnemiesAmount >= EnemiesAmountMax)
		{
			GameMaster.GM.SetAllEnemiesDefeated();
		}
		else if(EnemiesAmount >= EnemiesAmountMax - 1)
		{
			if(GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2)
			{
				GameMaster.GM.SetOnlyOnePointFromVictory();
			}
		}
	}

	// Skull Breaking

	public void AddToSkullCounter()
	{
		// Unlike the death-match counter, this one keeps counting after the mission ends.
		SkullsDestroyed += 1;
		SkullCounterTextMesh.text = "" + (SkullsNeededToWinMission - SkullsDestroyed);
		if(SkullsDestroyed >= SkullsNeededToWinMission)
		{
			GameMaster.GM.SetEnoughSkullsDestroyed();
		}
		else if(SkullsDestroyed >= SkullsNeededToWinMission - 1)
		{
			// The one-point warning is only sent for mission type 3, so with a goal of 5 the 4th
			// skull triggers it.
			if(GameMaster.GM.GetMissionType() == 3)
			{
				GameMaster.GM.SetOnlyOnePointFromVictory();
			}
		}
	}

	void SetStartVars ()
	{
		CurrentLevelIndex = GameMaster.GM.GetCurrentLevelMinusOne();

		int iLevelActive = 0;
		// The loop runs over the children only to count them. The objects it turns on and off are
		// the LevelFolders entries, not the children.
		foreach(Transform child in transform)
		{
			if(iLevelActive != CurrentLevelIndex)
			{
				LevelFolders[iLevelActive].SetActive(false);
			}
			else
			{
				LevelFolders[iLevelActive].SetActive(true);
			}

			iLevelActive += 1;
		}

		// These lookups come after the folders are switched, because GameObject.Find and
		// FindGameObjectsWithTag return only active objects. The markers therefore come from the
		// chosen level's folder.
		GroundObjectsInUse = GameObject.FindGameObjectsWithTag("Ground");
		SpawnLimitL = GameObject.Find("LevelSpawnLimitLeft");
		SpawnLimitR = GameObject.Find("LevelSpawnLimitRight");
		CamLimitL = GameObject.Find("CameraLimitDownLeft");
		CamLimitR = GameObject.Find("CameraLimitUpRight");

		HeroPositionObject = GameObject.Find("HeroStartPos");
		Hero2PositionObject = GameObject.Find("Hero2StartPos");

		// Each lookup assumes its object exists. A missing name or tag throws a
		// NullReferenceException here and stops the rest of the setup.
		LauncherHandlerScript = GameObject.Find ("LauncherHandler").GetComponent<LauncherHandler>();
		LauncherHandlerScript.SetLevelSpecificObjects(SpawnLimitL, SpawnLimitR);

		EnemiesLauncherScript = GameObject.Find ("EnemiesParent").GetComponent<LevelObjectLauncher>();
		EnemiesLauncherScript.SetSpawnLimits(SpawnLimitL, SpawnLimitR);

		HeroScript = GameObject.FindWithTag("Player").GetComponent<Hero>();
		Hero2Script = GameObject.FindWithTag("Player2").GetComponent<Hero>();
		HeroScript.SetStartPosition(HeroPositionObject.transform.position);
		Hero2Script.SetStartPosition(Hero2PositionObject.transform.position);
	}

	/// <summary>
	/// Lets ground pieces start moving. Tagged Rigidbody2Ds become non-kinematic, and tagged hinge,
	/// spring and distance joints are enabled. Every FloatObject found is enabled, whatever its
	/// tag. The search covers each ground object and its active children.
	/// </summary>
	public void StartGroundPhysics ()
	{
		for(int iGroundObject = 0; iGroundObject < GroundObjectsInUse.Length; iGroundObject++)
		{
			// Rigidbody2D Physics
			Rigidbody2D[] myRigidbody2Ds = GroundObjectsInUse[iGroundObject].GetComponentsInChildren<Rigidbody2D>();
			foreach(Rigidbody2D myRigidbody2D in myRigidbody2Ds)
			{
				if(myRigidbody2D.tag == "Ground")
				{
					if(myRigidbody2D.isKinematic == true)
					{
						myRigidbody2D.isKinematic = false;
					}
				}
			}

			// First FloatObjects to enable Rigidbodies to go floating
			FloatObject[] myFloatObjects = GroundObjectsInUse[iGroundObject].GetComponentsInChildren<FloatObject>();
			foreach(FloatObject myFloatObject in myFloatObjects)
			{
				if(myFloatObject.enabled == false)
				{
					myFloatObject.enabled = true;
				}
			}
			
			// Hinge Joint Physics
			HingeJoint2D[] myHingeJoint2Ds = GroundObjectsInUse[iGroundObject].GetComponentsInChildren<HingeJoint2D>();
			foreach(HingeJoint2D myHingeJoint2D in myHingeJoint2Ds)
			{
				if(myHingeJoint2D.tag == "Ground")
				{
					if(myHingeJoint2D.enabled == false)
					{
						myHingeJoint2D.enabled = true;
					}
				}
			}
			
			// Spring Joint Physics
			SpringJoint2D[] mySpringJoint2Ds = GroundObjectsInUse[iGroundObject].GetComponentsInChildren<SpringJoint2D>();
			foreach(SpringJoint2D mySpringJoint2D in mySpringJoint2Ds)
			{
				if(mySpringJoint2D.tag == "Ground")
				{
					if(mySpringJoint2D.enabled == false)
					{
						mySpringJoint2D.enabled = true;
					}
				}
			}
			
			// Distance Joint Physics
			DistanceJoint2D[] myDistanceJoint2Ds = GroundObjectsInUse[iGroundObject].GetComponentsInChildren<DistanceJoint2D>();
			foreach(DistanceJoint2D myDistanceJoint2D in myDistanceJoint2Ds)
			{
				if(myDistanceJoint2D.tag == "Ground")
				{
					if(myDistanceJoint2D.enabled == false)
					{
						myDistanceJoint2D.enabled = true;
					}
				}
			}
		}
	}

	// Set the Counter text based on Level

	public void SetDeathMatchCounter(LevelSetup levelSetupScript)
	{
		// Resetting the count to 0 lets the same counter be reused for a new mission.
		EnemiesAmountMax = levelSetupScript.GetAmountOfEnemiesInMission();
		EnemiesAmount = 0;
		DeathMatchCounterTextMesh.text = "" + (EnemiesAmountMax - EnemiesAmount);
	}
	
	public void SetSkullsAmountCounter(LevelSetup levelSetupScript)
	{
		// The skull goal depends on the current mission, while the enemy goal above takes no
		// mission argument.
		SkullsNeededToWinMission = levelSetupScript.GetAmountOfSkullsInMission(GameMaster.GM.GetCurrentMission());
		SkullsDestroyed = 0;
		SkullCounterTextMesh.text = "" + (SkullsNeededToWinMission - SkullsDestroyed);
	}

	public void EstimateScoreLimitsForLevel(LevelSetup levelSetupScript)
	{
	}

	// Borders

	public GameObject GetCameraLimitUpRight()
	{
		// These getters return null until Start has run SetStartVars.
		return CamLimitR;
	}
	
	public GameObject GetCameraLimitDownLeft()
	{
		return CamLimitL;
	}
	
	public GameObject GetLevelSpawnLimitRight()
	{
		return SpawnLimitR;
	}
	
	public GameObject GetLevelSpawnLimitLeft()
	{
		return SpawnLimitL;
	}
}
