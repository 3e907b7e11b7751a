/*
 * A character whose hit points come from the camera's Properties component. A hit outside its
 * half-second cooldown tints it red, pushes it away from the hitter and subtracts the damage.
 * Update ends the cooldown, and at zero HP or below y = -10 it reports itself dead to
 * GameMaster.GM.
 */
using UnityEngine;

public class PinkKnight : MonoBehaviour {

	private tk2dSprite OwnSprite;
	private Color OriginalColor;
	private Color TakingDamageColor = new Color(255,0,0,255);

	private float TakeDamageCounter;
	private float TakeDamageCounterMax = 0.5f;
	private bool TakingDamage;

	private float HP;
	private float HPMax;
	private bool IsDead;

	void Start () {
		SetStartVars();
	}

	void Update () {
		// After death Update stops, so a fall triggers Die only once.
		if (!IsDead) {
			TakeDamageCounterHandler();
			CheckForFall();
		}
	}

	private void SetStartVars () {
		OwnSprite = GetComponent<tk2dSprite>();
		OriginalColor = OwnSprite.color;

		HPMax = Camera.main.GetComponent<Properties>().GetPinkKnightHP();
		HP = HPMax;
	}

	public bool GetTakingDamage () {
		return TakingDamage;
	}

	public void StartPhysics () {
		rigidbody2D.isKinematic = false;
	}

	public void TakeDamage (float damage, float pushPower, GameObject inflictor, bool headShot) {
		// Hits during the 0.5 s cooldown or after death do nothing at all, neither damage nor
		// push.
		if (!TakingDamage && !IsDead) {
			TakingDamage = true;
			OwnSprite.color = TakingDamageColor;

			// The push points from the inflictor to this knight; if both stand at the same point
			// the normalized vector is zero and there is no push.
			Vector3 ForceVector = (transform.position - inflictor.transform.position).normalized;
			rigidbody2D.AddForce(new Vector2(ForceVector.x, ForceVector.y) * pushPower);

			HP -= damage;

			if (HP <= 0) {
				Die();
			}
		}
	}

	private void TakeDamageCounterHandler () {
		if (TakingDamage) {
			// The colour returns on the first frame at or past 0.5 s, and the counter resets to 0
			// for the next hit.
			if (TakeDamageCounter >= TakeDamageCounterMax) {
				TakingDamage = false;
				OwnSprite.color = OriginalColor;
				TakeDamageCounter = 0;
			} else {
				TakeDamageCounter += Time.deltaTime;
			}
		}
	}

	private void CheckForFall () {
		if (transform.position.y <= -10f) {
			Die();
		}
	}

	private void Die () {
		IsDead = true;
		GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(gameObject);
		GameMaster.GM.SetPinkKnightIsDead(true);
	}
}
