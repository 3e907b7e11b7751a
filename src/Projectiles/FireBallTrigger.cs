using UnityEngine;

public class FireBallTrigger : MonoBehaviour
{
	
	// Use this for initialization
	void Awake()
	{
		// These are global physics settings. Every layer is ignored first, and then only Enemy,
		// Hero, Hero2 and Breakable are re-enabled for the trigger layer.
		for (int i=0; i <= 31; i++)
		{
			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), i);
			
		}
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Enemy"), false);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Hero"), false);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Hero2"), false);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Breakable"), false);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{	
		float DamageDoneByFireBall=Properties.PR.GetFireBallDamage();
		
		// The push is always ten times the damage dealt.
		float PushMultiplier = 10f;
		
		// FIND OUT BASED ON HOW FAR AWAY THE ENEMY IS, HOW MUCH DAMAGE THE UNIT WILL TAKE
		// THIS IS TO AVOID A SITUATION THAT ALL ENEMIES IN THE AREA TAKE THE SAME, MAX DAMAGE EVEN WITH SKILLS THAT REDUCE DAMAGE.
		//First, we get max of the trigger: GetComponent<CircleCollider2D>().radius
		//Second, we get the distance between the trigger parent and each unit in the trigger.
		// the Higher this difference, the smaller the damage the enemy takes.
		
		DamageDoneByFireBall*=GetComponent<CircleCollider2D>().radius-Vector3.Distance(transform.parent.position, other.transform.position);
		
		// Damage is base times (radius minus distance from the ball). Radius 3 at distance 1 gives
		// twice the base; at or beyond the radius it clamps to 0.
		if (DamageDoneByFireBall<0)DamageDoneByFireBall=0;

		if (other.tag == "Enemy")
		{
			other.GetComponent<Enemy>().TakeDamage(DamageDoneByFireBall, DamageDoneByFireBall*PushMultiplier, transform.parent.gameObject, false, true);
		}
		else
			if (other.tag == "Player"||other.tag == "Player2")
			{
				other.GetComponent<Hero>().TakeDamage(DamageDoneByFireBall, DamageDoneByFireBall*PushMultiplier, transform.parent.gameObject, false);
			}
			else
				if (other.tag == "Breakable")
				{
					
					// Breakables take only the push, never damage.
					other.GetComponent<Breakable>().TakeDamage(0, DamageDoneByFireBall*PushMultiplier, transform.parent.gameObject);
				}
	}
}
