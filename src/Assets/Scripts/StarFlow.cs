using UnityEngine;

// Flows of particles from where something was gained to where it shows: stars to the score UI,
// hearts to a player's HP bar, gems to a player's mana bar.
public class StarFlow : MonoBehaviour {

	public static StarFlow SF;

	public ParticleSystem StarParticles;
	public ParticleSystem HealthParticles;
	public ParticleSystem ManaParticles;

	public Transform ScoreUITarget;
	public Transform[] HPBarTargets = new Transform[2];
	public Transform[] ManaBarTargets = new Transform[2];

	private float AmountPerParticle = 10f;

	void Awake () {
		if (SF != null) {
			Destroy(this);
		} else {
			SF = this;
		}
	}

	public void StartStarFlowToScoreUI (Vector3 position, int amount) {
		Flow(StarParticles, position, amount, ScoreUITarget);
	}

	public void StartHealthFlowToHPBar (Vector3 position, int amount, int player) {
		// player counts from 1: player 1 or 2 map to index 0 or 1, and any other value is out of
		// range.
		Flow(HealthParticles, position, amount, HPBarTargets[player - 1]);
	}

	public void StartManaFlowToManaBar (Vector3 position, int amount, int player) {
		Flow(ManaParticles, position, amount, ManaBarTargets[player - 1]);
	}

	private void Flow (ParticleSystem particles, Vector3 position, int amount, Transform target) {
		// The emitter is moved before Emit, so the particles start where the gain happened.
		particles.transform.position = position;
		particles.GetComponent<ParticleAttractTimed>().SetMagnetTransform(target);
		// Float division, rounded up: 25 gives 3 particles (2.5 rounded up), any positive amount
		// gives at least 1, and 0 gives none.
		particles.Emit(Mathf.CeilToInt(amount / AmountPerParticle));
	}
}
