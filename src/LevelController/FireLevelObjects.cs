/*
 * Sets a level's mood at load by fading two groups of sprites and four particle systems according
 * to a level index. Awake first records each sprite's and each particle system's starting alpha.
 * It then reads the index from PlayerPrefs, using a random unlocked level in vs mode. Ominous
 * visuals scale up past index 19 and positive visuals scale down up to index 29, and emission is
 * switched on or off by index band. Start later removes the peaceful and ash particle components
 * when low-performance settings are on.
 */
using UnityEngine;

public class FireLevelObjects : MonoBehaviour
{
	public tk2dSprite[] OminousSprites;
	public tk2dSprite[] PositiveSprites;
	
	public float[] OminousSpriteOriginalAlphas;
	public float[] PositiveSpriteOriginalAlphas;
	
	public ParticleSystem SmokeParticles;
	public ParticleSystem FireParticles;
	public ParticleSystem AshParticles;
	public ParticleSystem PeacefulParticles;
	
	float SmokeOriginalAlpha;
	float FireOriginalAlpha;
	float AshOriginalAlpha;
	float PeacefulOriginalAlpha;
	
	float OminousAlphaPercentage;
	float PositiveAlphaPercentage;
	
	// Use this for initialization
	void Awake()
	{
		// Rebuilt here so their lengths always match the sprite arrays, whatever the inspector
		// held.
		OminousSpriteOriginalAlphas=new float[OminousSprites.Length];
		PositiveSpriteOriginalAlphas=new float[PositiveSprites.Length];
		
		// Starting alphas are read before any change below, because the later code multiplies them
		// by a percentage.
		SmokeOriginalAlpha=SmokeParticles.startColor.a;
		FireOriginalAlpha=FireParticles.startColor.a;
		AshOriginalAlpha=AshParticles.startColor.a;
		PeacefulOriginalAlpha=PeacefulParticles.startColor.a;
		
		for (int i=0; i<OminousSprites.Length; i++)
		{
			OminousSpriteOriginalAlphas[i]=OminousSprites[i].color.a;
		}
		
		for (int i=0; i<PositiveSprites.Length; i++)
		{
			PositiveSpriteOriginalAlphas[i]=PositiveSprites[i].color.a;
		}
		
		int LevelIndex=PlayerPrefs.GetInt("CurrentLevelIndex");
		
		if (PlayerPrefs.GetString("GameMode")=="vs")
		{
			if (PlayerPrefs.HasKey("LastLevelUnlocked"))
			{
				// Integer Random.Range excludes its upper bound, so LastLevelUnlocked 5 picks an
				// index from 0 to 4.
				LevelIndex=Random.Range(0,PlayerPrefs.GetInt("LastLevelUnlocked"));
				
			}
			else
			{
				LevelIndex=0;
				
			}
		}

		
		if(LevelIndex>19)
		{
			for (int i=0; i<OminousSprites.Length; i++)
			{
				OminousSprites[i].gameObject.SetActive(true);
			}
			
			// Ramps from 0.025 at index 20 to 1 at index 59; index 30 gives 11/40 = 0.275.
			OminousAlphaPercentage=((LevelIndex-19)/40f);
			
			for (int i=0; i<OminousSprites.Length; i++)
			{
				OminousSprites[i].color=new Color(OminousSprites[i].color.r, OminousSprites[i].color.g, OminousSprites[i].color.b, OminousAlphaPercentage*OminousSpriteOriginalAlphas[i]);
			}
			
			// Smoke alpha is floored at 0.1 when the scaled value would fall below it.
			if(OminousAlphaPercentage*SmokeOriginalAlpha<0.1f)
			{
				SmokeParticles.startColor=new Color(SmokeParticles.startColor.r, SmokeParticles.startColor.g, SmokeParticles.startColor.b, 0.1f);
				AshParticles.startColor=new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, 0.1f);
			}
			else
			{
				SmokeParticles.startColor=new Color(SmokeParticles.startColor.r, SmokeParticles.startColor.g, SmokeParticles.startColor.b, OminousAlphaPercentage*SmokeOriginalAlpha);
				AshParticles.startColor=new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, OminousAlphaPercentage*AshOriginalAlpha);
				
			}
			AshParticles.startColor=new Color(AshParticles.startColor.r, AshParticles.startColor.g, AshParticles.startColor.b, OminousAlphaPercentage*AshOriginalAlpha);
			if(LevelIndex>29)
			{
				FireParticles.startColor=new Color(FireParticles.startColor.r, FireParticles.startColor.g, FireParticles.startColor.b, OminousAlphaPercentage*FireOriginalAlpha);
			}
			else
			{
				// Between indices 20 and 29, fire particles start fully transparent.
				FireParticles.startColor=new Color(FireParticles.startColor.r, FireParticles.startColor.g, FireParticles.startColor.b, 0);
				
			}
		}
		else
		{
			for (int i=0; i<OminousSprites.Length; i++)
			{
				OminousSprites[i].color=new Color(OminousSprites[i].color.r, OminousSprites[i].color.g, OminousSprites[i].color.b, 0);
			}
			
			// Removes only the ParticleSystem component, not its GameObject.
			Destroy(AshParticles);
		}
		
		if (LevelIndex <= 29)
		{
			for (int i=0; i<PositiveSprites.Length; i++)
			{
				PositiveSprites[i].gameObject.SetActive(true);
			}
			
			// Gives 1.5 at index 0, 1 at index 15 and about 0.53 at index 29.
			PositiveAlphaPercentage=1-((LevelIndex-15f)/30f);
			
			for (int i=0; i<PositiveSprites.Length; i++)
			{
				PositiveSprites[i].color=new Color(PositiveSprites[i].color.r, PositiveSprites[i].color.g, PositiveSprites[i].color.b, PositiveAlphaPercentage*PositiveSpriteOriginalAlphas[i]);
			}
			
			// Peaceful particles get the same 0.1 alpha floor.
			if(PositiveAlphaPercentage*PeacefulOriginalAlpha<0.1f)
			{
				PeacefulParticles.startColor=new Color(PeacefulParticles.startColor.r, PeacefulParticles.startColor.g, PeacefulParticles.startColor.b, 0.1f);
				
			}
			else
			{
				PeacefulParticles.startColor=new Color(PeacefulParticles.startColor.r, PeacefulParticles.startColor.g, PeacefulParticles.startColor.b, PositiveAlphaPercentage*PeacefulOriginalAlpha);
				
				
			}
			
		}
		else
		{
			for (int i=0; i<PositiveSprites.Length; i++)
			{
				PositiveSprites[i].color=new Color(PositiveSprites[i].color.r, PositiveSprites[i].color.g, PositiveSprites[i].color.b, 0);
			}
			
			Destroy(PeacefulParticles);
		}
		
		// Above 29, smoke and ash emit and peaceful particles stop; at 29 or below this is
		// reversed. Fire emits only above 39.
		if (LevelIndex>29)
		{
			SmokeParticles.enableEmission=true;
			AshParticles.enableEmission=true;
			PeacefulParticles.enableEmission=false;
		
		}
		else
		{
			SmokeParticles.enableEmission=false;
			AshParticles.enableEmission=false;
			PeacefulParticles.enableEmission=true;
			
		}
		
		if(LevelIndex>39)
		{
			FireParticles.enableEmission=true;
			
		}
		else
		{
			FireParticles.enableEmission=false;
		}
	}
	
	void Start()
	{
		// Under low-performance settings, peaceful and ash particles are removed whatever Awake
		// chose. Each is tested first because Awake may already have destroyed it.
		if (GameMaster.GM.GetLowPerformanceSettingsOn())
		{
			if(PeacefulParticles)Destroy (PeacefulParticles);
			
			if(AshParticles)Destroy (AshParticles);
		}
	}
	
	
}
