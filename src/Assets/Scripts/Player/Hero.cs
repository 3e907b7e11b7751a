/*
 * A player knight. Awake finds the four weapon children by name, the head and boot sprites and the
 * bars' starting widths, and Start reads the HP and mana maximums from the camera's Properties.
 * Hits, falls, healing and mana pickups change HP and mana, and UpdateBars redraws both bars after
 * each change. Mana turns on the wielded weapon's electric bonus, which Update drains until it
 * runs out. The "Player" tag marks player one and any other tag marks player two when weapon
 * choice and death are reported.
 */
using UnityEngine;

public class Hero : MonoBehaviour {

	private Properties PropertiesScript;

	private string[] WeaponNames = new string[] { "Scimitar", "BroadSword", "Axe", "TwinBlade" };
	private Transform[] WeaponsArray;
	private WieldedWeapon WeaponWieldedByHeroScript; // the weapon in use

	private tk2dSprite OwnSprite;
	private tk2dSprite HeadSprite;
	private tk2dSprite LeftBootSprite;
	private tk2dSprite RightBootSprite;

	// the bars that show HP and mana by their width
	public GameObject HPBar;
	public GameObject ManaBar;
	private float HPBarOriginalScaleX = 1f;
	private float ManaBarOriginalScaleX = 1f;

	private Vector3 StartPosition;

	private float HP;
	private float HPMax;
	private float Mana;
	private float ManaMax;
	private float ManaDrainPerSecond = 100f;
	private float GemBonusMultiplier = 1.3f;
	private bool GemBonusActive;

	private float TakeDamageCounter;
	private float TakeDamageCounterMax = 0.5f;
	private bool TakingDamage;
	private Color OriginalColor;
	private Color TakingDamageColor = new Color(255,0,0,255);

	private bool IsDead;

	void Awake () {
		WeaponsArray = new Transform[WeaponNames.Length];
		for (int i = 0; i < WeaponNames.Length; i++) {
			WeaponsArray[i] = transform.FindChild(WeaponNames[i]);
		}
		// Until ChooseWeapon runs, the wielded weapon is the first WieldedWeapon found on an
		// active child.
		WeaponWieldedByHeroScript = GetComponentInChildren<WieldedWeapon>();

		OwnSprite = GetComponent<tk2dSprite>();
		HeadSprite = transform.FindChild("Head").GetComponent<tk2dSprite>();
		LeftBootSprite = transform.FindChild("LeftBoot").GetComponent<tk2dSprite>();
		RightBootSprite = transform.FindChild("RightBoot").GetComponent<tk2dSprite>();
		OriginalColor = OwnSprite.color;

		// The widths are read before any bar changes, so UpdateBars scales from the full width; a
		// missing bar keeps the default of 1 and is skipped.
		if (HPBar) {
			HPBarOriginalScaleX = HPBar.transform.localScale.x;
		}
		if (ManaBar) {
			ManaBarOriginalScaleX = ManaBar.transform.localScale.x;
		}
	}

	void Start () {
		SetStartVars();
	}

	void Update () {
		if (!IsDead) {
			TakeDamageCounterHandler();
			ManaHandler();
			CheckForFall();
		}
	}

	private void SetStartVars () {
		PropertiesScript = Camera.main.GetComponent<Properties>();

		HPMax = PropertiesScript.GetHeroHP();
		HP = HPMax;
		ManaMax = PropertiesScript.GetHeroMana();
		// Mana starts empty, so the mana bar begins at zero width and the gem bonus begins off.
		Mana = 0;

		UpdateBars();

		// the first knight is where the camera zooms at the end until another character is
		if (tag == "Player") {
			GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(gameObject);
		}
	}

	public WieldedWeapon GetWeaponWieldedByHeroScript () {
		return WeaponWieldedByHeroScript;
	}

	public bool GetIsDead () {
		return IsDead;
	}

	public bool GetTakingDamage () {
		return TakingDamage;
	}

	public bool GetIsInFullHealth () {
		return HP >= HPMax;
	}

	/// <summary>
	/// After a non-fatal fall outside vs mode, CheckForFall puts the knight back at this point.
	/// </summary>
	public void SetStartPosition (Vector3 startPosition) {
		StartPosition = startPosition;
		transform.position = startPosition;
	}

	// only the chosen weapon is wielded
	public void ChooseWeapon (string weaponName) {
		// Index i of WeaponsArray is the child named WeaponNames[i]. ChooseWeapon("Axe") activates
		// only index 2 and takes its script; an unknown name hides all four and keeps the previous
		// script.
		for (int i = 0; i < WeaponsArray.Length; i++) {
			WeaponsArray[i].gameObject.SetActive(WeaponNames[i] == weaponName);
			if (WeaponNames[i] == weaponName) {
				WeaponWieldedByHeroScript = WeaponsArray[i].GetComponent<WieldedWeapon>();
			}
		}

		if (tag == "Player") {
			GameMaster.GM.SetWeaponP1(weaponName);
		} else {
			GameMaster.GM.SetWeaponP2(weaponName);
		}
	}

	/// <summary>
	/// This activates whichever weapon the last ChooseWeapon call left wielded.
	/// </summary>
	public void StartHeroPhysics () {
		rigidbody2D.isKinematic = false;
		WeaponWieldedByHeroScript.Activate();
	}

	public void SwitchSpriteDirection () {
		// Negating the x scale mirrors each sprite, and a second call restores the original
		// facing.
		OwnSprite.scale = new Vector3(-OwnSprite.scale.x, OwnSprite.scale.y, OwnSprite.scale.z);
		HeadSprite.scale = new Vector3(-HeadSprite.scale.x, HeadSprite.scale.y, HeadSprite.scale.z);
		LeftBootSprite.scale = new Vector3(-LeftBootSprite.scale.x, LeftBootSprite.scale.y, LeftBootSprite.scale.z);
		RightBootSprite.scale = new Vector3(-RightBootSprite.scale.x, RightBootSprite.scale.y, RightBootSprite.scale.z);
	}

	public void SetHeadSpriteToGetHit (bool getHit) {
		if (getHit) {
			HeadSprite.SetSprite("head_hit");
		} else {
			HeadSprite.SetSprite("head");
		}
	}

	public void TakeDamage (float damage, float pushPower, GameObject inflictor, bool headShot) {
		if (!TakingDamage && !IsDead) {
			TakingDamage = true;

			OwnSprite.color = TakingDamageColor;
			HeadSprite.color = TakingDamageColor;

			Vector3 ForceVector = (transform.position - inflictor.transform.position).normalized;
			rigidbody2D.AddForce(new Vector2(ForceVector.x, ForceVector.y) * pushPower);

			// The shake grows with damage: 250 damage gives a shake of 1.25.
			GameMaster.GM.ShakeFXOnHit(1.0f + damage / 1000);

			HP -= damage;

			// In vs mode with one-headshot kills on, a head shot empties HP whatever the damage.
			if (headShot && GameMaster.GM.GetGameMode() == "vs" && GameMaster.GM.GetOneHeadShotKillsActive()) {
				HP = 0;
			}

			UpdateBars();

			// HP can drop below 0 here; UpdateBars draws it as an empty bar.
			if (HP <= 0) {
				Die();
			}
		}
	}

	public void AddHealth (float amount) {
		HP += amount;
		// Healing is capped: with HPMax 100 and HP 90, adding 30 gives 100.
		if (HP > HPMax) {
			HP = HPMax;
		}
		UpdateBars();
	}

	// mana gives the weapon its electric boost until it runs out
	public void AddMana (float amount) {
		Mana += amount;
		if (Mana > ManaMax) {
			Mana = ManaMax;
		}

		// Every pickup refills mana, but only the first one after the bonus has ended sets the 1.3
		// multiplier and the electricity.
		if (!GemBonusActive) {
			GemBonusActive = true;
			WeaponWieldedByHeroScript.SetGemBonusMultiplier(GemBonusMultiplier);
			WeaponWieldedByHeroScript.ActivateElectricity();
		}
		UpdateBars();
	}

	private void ManaHandler () {
		if (GemBonusActive) {
			// At 100 a second, a bar of 200 mana lasts 2 seconds.
			Mana -= ManaDrainPerSecond * Time.deltaTime;
			// When mana runs out, the weapon's multiplier goes back to 1 and its electricity goes
			// off.
			if (Mana <= 0) {
				Mana = 0;
				GemBonusActive = false;
				WeaponWieldedByHeroScript.SetGemBonusMultiplier(1f);
				WeaponWieldedByHeroScript.DeactivateElectricity();
			}
			UpdateBars();
		}
	}

	private void TakeDamageCounterHandler () {
		if (TakingDamage) {
			// Both body and head get back the colour the body had in Awake.
			if (TakeDamageCounter >= TakeDamageCounterMax) {
				TakingDamage = false;
				OwnSprite.color = OriginalColor;
				HeadSprite.color = OriginalColor;
				TakeDamageCounter = 0;
			} else {
				TakeDamageCounter += Time.deltaTime;
			}
		}
	}

	private void CheckForFall () {
		if (transform.position.y <= -10f) {
			// This is checked before fall damage, so the achievement needs full HP at the moment
			// of the fall.
			if (GetIsInFullHealth()) {
				Achievements.ACH.FallDownWithFullHealthUnlock();
			}

			// In vs mode a fall kills at once. Otherwise it costs the fall damage from Properties,
			// and a survivor is put back at StartPosition with its velocity zeroed so it does not
			// keep falling.
			if (GameMaster.GM.GetGameMode() == "vs") {
				HP = 0;
				UpdateBars();
				Die();
			} else {
				HP -= PropertiesScript.GetHeroDamageFromFall();
				UpdateBars();
				if (HP <= 0) {
					Die();
				} else {
					rigidbody2D.velocity = Vector2.zero;
					transform.position = StartPosition;
				}
			}
		}
	}

	private void Die () {
		// Setting IsDead stops Update, so mana no longer drains and the damage cooldown no longer
		// runs.
		IsDead = true;
		WeaponWieldedByHeroScript.Deactivate();

		GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(gameObject);
		GameMaster.GM.AddOneToPlayerDeaths();

		if (tag == "Player") {
			Camera.main.GetComponent<CameraMovement>().SetPlayerOneDead(true);
			GameMaster.GM.SetPlayerOneIsDead(true);
		} else {
			Camera.main.GetComponent<CameraMovement>().SetPlayerTwoDead(true);
			GameMaster.GM.SetPlayerTwoIsDead(true);
		}
	}

	private void UpdateBars () {
		if (HPBar) {
			// The width is the original width times HP / HPMax: 30 of 120 HP at width 2 gives 0.5,
			// and negative HP gives 0.
			HPBar.transform.localScale = new Vector3(HPBarOriginalScaleX * Mathf.Max(HP, 0f) / HPMax, HPBar.transform.localScale.y, HPBar.transform.localScale.z);
		}
		if (ManaBar) {
			// Mana is drawn the same way, as Mana / ManaMax of the original width.
			ManaBar.transform.localScale = new Vector3(ManaBarOriginalScaleX * Mana / ManaMax, ManaBar.transform.localScale.y, ManaBar.transform.localScale.z);
		}
	}
}
