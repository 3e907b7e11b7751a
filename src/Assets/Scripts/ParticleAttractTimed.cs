/*
 * After a delay, pulls this object's particles toward MagnetPoint each frame and removes any that
 * come within 0.3 units. The delay runs once through ParticleWait, which then sets TimeUntilPull
 * to 0 so Update switches to pulling. The pull step uses unscaled real time per frame, measured by
 * HandleFrameTimeWithRealtime, while the delay itself uses WaitForSeconds.
 */
using UnityEngine;
using System.Collections;

public class ParticleAttractTimed : MonoBehaviour {
	
	/*
	 * magnet transform - pull particles in a radius to this point
	 * pull distance - radius of pull
	*/

	public Transform MagnetPoint;
	/// <summary>
	/// Delay in seconds. A value of 0 pulls from the first frame, and a negative value never starts
	/// the pull.
	/// </summary>
	public int TimeUntilPull;
	public float PullDistance = 200.0f;
	public float Speed = 0.5f;
	
	float DeltaTimeReal;
	float PreviousFrameTimeReal;
	
	private bool waitCalled;
	
    IEnumerator ParticleWait()
    {
		waitCalled = true;
        yield return new WaitForSeconds (TimeUntilPull);
		TimeUntilPull = 0; // rather not use a seperate bool, but might as well
	}
	
	void ParticlePull () {
		float pullSquared = PullDistance * PullDistance;
		
        // The array is one slot larger than the live count. GetParticles returns how many slots it
        // filled, and only those are processed and written back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[gameObject.particleSystem.particleCount + 1];
        int particleCount = particleSystem.GetParticles(particles);

        for (int i = 0; i < particleCount; i++) {
			Vector3 distanceToMagnet = MagnetPoint.localPosition - particles[i].position;
			float currentDistance = distanceToMagnet.sqrMagnitude;
            if (currentDistance <= pullSquared) {
                // Moves each particle a fraction of the way toward the magnet. With Speed 0.5, a
                // 0.02 s frame and 3 s of life left, t = 0.01 and SmoothStep(0, 2, 0.01) is about
                // 0.0006. SmoothStep clamps t to 0..1, so a particle with under 2 s left gets a
                // step of 0.
                particles[i].position = Vector3.Lerp(particles[i].position, MagnetPoint.localPosition, Mathf.SmoothStep(0f, 2f, DeltaTimeReal * Speed / (particles[i].lifetime - 2.0f)));
				
				// kill particles that are very close to the magnet
				if ((particles[i].position - MagnetPoint.localPosition).magnitude <= 0.3f) {
					// A lifetime of 0 makes the particle system drop the particle.
					particles[i].lifetime = 0;
				}
            }
        }

        gameObject.particleSystem.SetParticles(particles, particleCount);
	}
	
	public void SetMagnetTransform (Transform magnet) {
		MagnetPoint = magnet;
	}

	void Update () {
		HandleFrameTimeWithRealtime();
		
		// The wait coroutine is started only once, guarded by waitCalled. Until it sets
		// TimeUntilPull to 0, neither branch pulls.
		if (TimeUntilPull > 0 & !waitCalled) {
			StartCoroutine(ParticleWait());
		} else if (TimeUntilPull == 0) {
			ParticlePull();
		}
	}
	
    /// <summary>
    /// The first call measures from startup, because the previous time starts at 0.
    /// </summary>
    void HandleFrameTimeWithRealtime() {
        float realtime = Time.realtimeSinceStartup;
        DeltaTimeReal = realtime - PreviousFrameTimeReal;
        PreviousFrameTimeReal =realtime;
    }
}
