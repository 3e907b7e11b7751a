using UnityEngine;

public class Skull : MonoBehaviour
{
	public GameObject EnemiesLauncherObject;
	private Enemy[] EnemyScripts;
	
	void Awake()
	{
		// Caches Enemy for each direct child. A child without Enemy leaves a null, hence the check
		// in OnDisable.
		EnemyScripts = new Enemy[EnemiesLauncherObject.transform.childCount];

		int ScriptCount = 0;
		foreach(Transform tr in EnemiesLauncherObject.transform)
		{
			EnemyScripts[ScriptCount] = tr.gameObject.GetComponent<Enemy>();
			ScriptCount++;
		}

		// Changes the global collision matrix. SkullTrigger ignores all 32 layers and then only
		// Enemy is re-enabled, so the trigger sees only enemies.
		for (int i = 0; i <= 31; i++) {
			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("SkullTrigger"), i);
		}
		
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("SkullTrigger"), LayerMask.NameToLayer("Enemy"), false);
	}

	// increase velocity & rotation for weapons atached to Skeleton children when the skull is expected to activate
	void OnTriggerEnter2D(Collider2D other)
	{
		// Dead enemies get no power on entry, but exit and disable still deactivate it.
		if (other.tag == "Enemy" && other.GetComponent<Enemy>().GetIsDead() == false) {

			other.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().ActivateSkullPower();
		}
	}
	
	// after leaving the small transition area, reset the Skeletons to their original power
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Enemy") {

			other.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().DeactivateSkullPower();
		}
	}
	
	// apply this to all Skeletons & Warriors attached to the skull - if the round is over and player(s) is successful, the skulls etc. get disabled and should be reset to their normal / non-Skull-Enhanced state again
	void OnDisable()
	{
		// Disabling the skull skips the exit events, so every cached enemy is reset here.
		for (int i = 0; i < EnemyScripts.Length; i++) {
			
			if (EnemyScripts[i] != null) {
				EnemyScripts[i].GetWeaponWieldedByEnemyScript().DeactivateSkullPower();
			}
		}
	}
}
