/*
 * Runs a pooled fireball. On its first collision with anything not tagged Weapon, it plays sound,
 * particles and a screen shake, enables its damage trigger and freezes its body. Half a second
 * later, or when it falls to y -10 or is disabled, it returns itself to the parent
 * LevelObjectLauncher under the index set by SetIndexInArray.
 */
using UnityEngine;

public class FireBall : MonoBehaviour
{
	LevelObjectLauncher LauncherParent;
	int IndexInArray;
	
	AudioSource FireBlastSound;
	
	public GameObject FireBallTrigger;
	
	float TimeAfterExplosion;
	float SecondsBeforeRemoval=0.5f;
	bool HasExploded;
	
	public ParticleSystem BlastParticles;
	public ParticleSystem SmokeBlastParticles;
	
	// Use this for initialization
	void Start()
	{
		FireBallTrigger.SetActive(false);
		
		// The launcher is looked up on the direct parent, so the fireball must be spawned under
		// it.
		LauncherParent=transform.parent.GetComponent<LevelObjectLauncher>();
		FireBlastSound = GetComponent<AudioSource>();
		
		if (PlayerPrefs.HasKey("SoundFXOn"))
		{
			if (!PlayerPrefsX.GetBool("SoundFXOn"))
			{
				FireBlastSound.volume = 0;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (HasExploded)
		{
			if (TimeAfterExplosion < SecondsBeforeRemoval)
			{
				TimeAfterExplosion += Time.deltaTime;
			}
			else
			{
				HasExploded = false;
				TimeAfterExplosion = 0;
				
				// Physics is restored before returning to the pool, so the next launch flies and
				// collides normally.
				rigidbody2D.isKinematic = false;
				collider2D.enabled = true;
				
				LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
			}
			
		}
		
		CheckForFall();
	}

	void OnDisable()
	{
		if (LauncherParent != null) LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		FireBallTrigger.SetActive(false);
	}

	void CheckForFall()
	{
		if(transform.position.y<=-10)
		{
			LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		}
	}


	public void SetIndexInArray(int Index)
	{
		IndexInArray=Index;

	}
	void OnCollisionEnter2D(Collision2D Other)
	{
		if (!HasExploded)
		{
			if (Other.collider.tag != "Weapon")
			{
				FireBlastSound.Play();
				FireBallTrigger.SetActive(true);

				BlastParticles.enableEmission = true;
				BlastParticles.Play();
				SmokeBlastParticles.enableEmission = true;
				SmokeBlastParticles.Play();
				GameMaster.GM.CustomShake(.5f, .03f, .04f);
				HasExploded = true;

				rigidbody2D.isKinematic = true;
				collider2D.enabled = false;
			}
		}
	}
}
