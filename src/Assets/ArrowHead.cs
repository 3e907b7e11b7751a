using UnityEngine;

public class ArrowHead : MonoBehaviour
{
	// Arrow damage in Won Points
	private float ArrowDamage;
	
	// Use this for initialization
	void Start ()
	{
		// Read once at Start, so later property changes do not affect this arrow.
		ArrowDamage = Properties.PR.GetArrowDamage();
	}

	// Collider

	void OnCollisionEnter2D (Collision2D Other)
	{
		// Any collision ends the arrow, whether or not the tag matched.
		if(Other.collider.tag == "Breakable" || Other.collider.tag == "Enemy" || Other.collider.tag == "Player" || Other.collider.tag == "Player2" || Other.collider.tag == "Head" || Other.collider.tag == "Boot")
		{
			if(Other.collider.tag == "Breakable")
			{
				Breakable EnemyScript = Other.gameObject.GetComponent<Breakable>();
				if(EnemyScript.GetTakingDamage() == false) // prevent invincibility frames from original script
				{
					// Compares the GameObject's name, so only an object named exactly "Skull" is
					// spared.
					if(EnemyScript.name != "Skull") // Skulls cannot take projectile damage
					{
						EnemyScript.TakeDamage(ArrowDamage, 0.0f, gameObject);
					}
				}
			}
			else if(Other.collider.tag == "Enemy")
			{
				Enemy EnemyScript = Other.gameObject.GetComponent<Enemy>();
				if(EnemyScript.GetTakingDamage() == false) // prevent invincibility frames from original script
				{
					EnemyScript.TakeDamage(ArrowDamage, 0.0f, gameObject, false, true);
				}
			}
			else if(Other.collider.tag == "Player" || Other.collider.tag == "Player2")
			{
				Hero HeroScript = Other.gameObject.GetComponent<Hero>();
				if(HeroScript.GetTakingDamage() == false) // prevent invincibility frames from original script
				{
					HeroScript.TakeDamage(ArrowDamage, 0.0f, gameObject, false);
				}
			}
			// These hits are larger than Hero and Enemy being told to take damage because Head/Boot is tagged and not Parent
			else if(Other.collider.tag == "Head" || Other.collider.tag == "Boot") 
			{
				// Head and Boot colliders are children, so damage goes to the parent's script.
				// Under any other parent, nothing is damaged.
				if(Other.collider.transform.parent.tag == "Player" || Other.collider.transform.parent.tag == "Player2")
				{
					Hero HeroScript = Other.collider.transform.parent.GetComponent<Hero>();
					if(HeroScript.GetTakingDamage() == false) // prevent invincibility frames from original script
					{
						HeroScript.TakeDamage(ArrowDamage, 0.0f, gameObject, false);
					}
				}
				else if(Other.collider.transform.parent.tag == "Enemy")
				{
					Enemy EnemyScript = Other.collider.transform.parent.GetComponent<Enemy>();
					if(EnemyScript.GetTakingDamage() == false) // prevent invincibility frames from original script
					{
						EnemyScript.TakeDamage(ArrowDamage, 0.0f, gameObject, false, true);
					}
				}
			}
		}
		
		// This script sits on a child of the Arrow object.
		transform.parent.GetComponent<Arrow>().DestroyArrow();
	}
}
