using UnityEngine;
using System.Collections;

/// <summary>
/// A pooled pickup. Its kind and value come from substrings of the GameObject's name.
/// </summary>
public class Collectable : MonoBehaviour {
	
	Properties PropertiesScript;
	
	private float ContainedValue;
	private bool IncreasesHealth;
	private bool IncreasesMana;
	private bool IncreasesGold;
	
	LevelObjectLauncher LauncherParent;
	
	private int IndexInArray; //recycled
	
	CollectablesSound CollectablesSoundScript;
	
	// Use this for initialization
	void Start () {
		SetStartVars();
	}
	
	// Update is called once per frame
	void Update () {
		CheckForFall();
	}
	
	void OnEnable () {
		
		//add force
		float tempXForce		= Random.Range(-0.6f, 0.6f);
		// This runs on every reuse from the pool. X lies in -0.6 to 0.6 and Y in 0.5 to 1, both
		// scaled by 50 to 150. For example, (0.3, 0.8) * 100 gives a force of (30, 80).
		float tempForce			= Random.Range(50f,150f); //let each collectable gameobject have different suggested force
		rigidbody2D.fixedAngle	= true;
		rigidbody2D.AddForce(new Vector2(tempXForce,Random.Range(0.5f,1)) * tempForce);
		
		//make it impossible to be collected if just spawned
		StartCoroutine(NotCollectableFor(0.125f));
	}
	
	/// <summary>
	/// Only trigger colliders are disabled, so the pickup still collides physically but cannot be
	/// collected yet. Time.time is scaled, so while the game is paused the wait does not advance.
	/// </summary>
	public IEnumerator NotCollectableFor (float timeSeconds) {
		float StartTime = Time.time;
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>()) { //all 4 collider2d
			if (col.isTrigger)
				col.enabled = false;
		}
		
		while (Time.time < StartTime+timeSeconds) {
			yield return null;
		}
		
		foreach (Collider2D col in GetComponentsInChildren<Collider2D>()) { //all 4 collider2d
			if (col.isTrigger)
				col.enabled = true;
		}
	}
	
	void SetStartVars () {
		PropertiesScript = Camera.main.GetComponent<Properties>();
		
		//note: small and big are set here, not from prefab. (don't "Dis-enable" the tickbox for inspector values)
		
		string CollectableName = this.name;
		
		// Heart is checked before Gem, and Gem before Gold. A name with none of them sets no flag.
		if (CollectableName.Contains("Heart")) { //increases health property 'Amount's value
			IncreasesHealth = true;
		} else if (CollectableName.Contains("Gem")) { //increases mana property 'Amount's value
			IncreasesMana = true;
		} else if (CollectableName.Contains("Gold")) {
			IncreasesGold = true;
			
			if (CollectableName.Contains("Small")) {
				ContainedValue = PropertiesScript.GetGoldSmallValue();
			} else if (CollectableName.Contains("Big")) {
				ContainedValue = PropertiesScript.GetGoldBigValue();
			}	
		}
		
		//For hearts and gems, set property for small and big (gold has its own above)
		if (!IncreasesGold && CollectableName.Contains("Small")) {
			// Gold is excluded so the generic small and big values don't overwrite the gold values
			// set above.
			ContainedValue = PropertiesScript.GetCollectableSmallValue();
		} else if (!IncreasesGold && CollectableName.Contains("Big")) {
			ContainedValue = PropertiesScript.GetCollectableBigValue();
		}
		
		//get parent
		LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>(); //same parent as the objectslider
		
		
		// The parent must carry both LevelObjectLauncher and CollectablesSound. Deactivate
		// reparents to the launcher, and GetCollected plays sounds through this component.
		CollectablesSoundScript = transform.parent.GetComponent<CollectablesSound>();
	}
	
	//so this code knows which gameobject of the array this is
	public void SetIndexInArray (int Index) {
		IndexInArray = Index;
	}
	
	
	public void GetCollected (Collider2D collector) {
		if (collector.tag == "Player" || collector.tag == "Player2") { //which player
			Hero HeroScriptOfCollector = collector.GetComponent<Hero>();
			
			// A dead hero cannot collect, and the pickup stays active for another touch.
			if (!HeroScriptOfCollector.GetIsDead()) { //not when dead
			
				if (IncreasesHealth == true) {
					HeroScriptOfCollector.AddHealth(ContainedValue);
					CollectablesSoundScript.PlayHeartSound();
					
					if (collector.tag == "Player") {
						// The star count rounds up, so a value of 2.1 sends 3.
						StarFlow.SF.StartHealthFlowToHPBar(transform.position, Mathf.CeilToInt(ContainedValue), 1);
					} else {
						StarFlow.SF.StartHealthFlowToHPBar(transform.position, Mathf.CeilToInt(ContainedValue), 2);
					}
				}
				if (IncreasesMana == true) {
					HeroScriptOfCollector.AddMana(ContainedValue);
					CollectablesSoundScript.PlayGemSound();
					
					if (collector.tag == "Player") {
						StarFlow.SF.StartManaFlowToManaBar(transform.position, Mathf.CeilToInt(ContainedValue), 1);
					} else {
						StarFlow.SF.StartManaFlowToManaBar(transform.position, Mathf.CeilToInt(ContainedValue), 2);
					}
				}
				
				Deactivate();
			}
		}
	}
	
	
	void CheckForFall () {
		// A pickup that falls below y = -10 goes back to the pool without being collected.
		if (transform.position.y <= -10) { //recycle
			Deactivate();
		}
	}
	
	
	void Deactivate () {
		// The physics state and root colliders are reset so the next reuse starts the same way.
		// Child triggers are re-enabled by NotCollectableFor.
		rigidbody2D.isKinematic = false;
		foreach (Collider2D col in rigidbody2D.GetComponents<Collider2D>()) { //all 4 collider2d
			col.enabled = true;
		}
		transform.parent = LauncherParent.transform; //detach from carrier
		LauncherParent.DeactivateProjectile(this.gameObject, IndexInArray);
	}
}
