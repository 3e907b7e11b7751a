// The engine's part: builds the scenes that Application.LoadLevel names from the game's own
// classes, with blank placeholder objects where the art would be, wired as the scenes wire them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The four scene names handed to the engine by Install; Build below accepts exactly these and
	/// throws on anything else.
	/// </summary>
	public static readonly string[] Names = { "Intro", "MainMenu", "Game", "CampaignOutro" };
	/// <summary>
	/// Order matters: Wielder makes one weapon child per entry, and ChooseWeapon puts button i at
	/// position i, so index 0 (Scimitar) is both the weapon in hand and the first button.
	/// </summary>
	static readonly string[] WeaponNames = { "Scimitar", "BroadSword", "Axe", "TwinBlade" };

	/// <summary>
	/// Program.Main calls this before Engine.LoadScene, so the engine knows the scene list and the
	/// builder before the first scene is requested.
	/// </summary>
	public static void Install()
	{
		Engine.SceneNames = Names;
		Engine.SceneBuilder = Build;
	}

	/// <summary>
	/// Receives a scene name and creates that scene's objects in place; the Intro scene is a single
	/// object carrying IntroScene.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "Intro": Obj("Intro").AddComponent<IntroScene>(); break;
			case "MainMenu": BuildMainMenu(); break;
			case "Game": BuildLevel(); break;
			case "CampaignOutro": BuildOutro(); break;
			// A name outside Names ends here, so a mistyped first-scene argument fails at the
			// first LoadScene rather than producing an empty scene.
			default: throw new ArgumentException("No scene named " + name);
		}
	}

	// ---------- building blocks

	public static GameObject Obj(string name, GameObject parent = null, string tag = null, string layer = null, bool active = true)
	{
		// Every object in every scene is created through this helper, so parent, tag, layer and
		// active state are all set in one place.
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		// Layer rule: an explicit layer name wins, otherwise the parent's layer is copied,
		// otherwise layer 0; so Sprite("StarActive1", starWhole) with no layer ends on UI because
		// its parent was made on UI.
		go.layer = layer != null ? LayerMask.NameToLayer(layer) : parent != null ? parent.layer : 0;
		// Applied last, after parent, tag and layer; the callers' components are then added to an
		// object that may already be inactive.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A placeholder for art: a plain object with an empty tk2dSprite, used wherever the scenes
	/// expect a sprite.
	/// </summary>
	static GameObject Sprite(string name, GameObject parent, string tag = null, string layer = null, bool active = true)
	{
		GameObject go = Obj(name, parent, tag, layer, active);
		go.AddComponent<tk2dSprite>();
		return go;
	}

	/// <summary>
	/// Text meshes always go on the UI layer regardless of parent; the text defaults to empty, and
	/// Host.Show skips meshes whose text is empty.
	/// </summary>
	static tk2dTextMesh Text(string name, GameObject parent, string text = "", bool active = true)
	{
		var mesh = Obj(name, parent, null, "UI", active).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// A physical part: sprite plus Rigidbody2D and BoxCollider2D; heroes, ground and the pink
	/// knight pass kinematic true, skeletons and loose items leave it false.
	/// </summary>
	static GameObject Body(string name, GameObject parent, string tag, string layer, bool kinematic = false, bool trigger = false)
	{
		GameObject go = Sprite(name, parent, tag, layer);
		go.AddComponent<Rigidbody2D>().isKinematic = kinematic;
		go.AddComponent<BoxCollider2D>().isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Particle systems are bare objects with only a ParticleSystem; they inherit the parent's
	/// layer because no layer is passed.
	/// </summary>
	static ParticleSystem Particles(string name, GameObject parent, bool active = true)
	{
		return Obj(name, parent, null, null, active).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// A UI sprite that grows in with ScaleUpEffect, returning the extra component T;
	/// DeathMatchCounter uses a text mesh, the VS stars use an AudioSource.
	/// </summary>
	static T Scaled<T>(string name, GameObject parent, bool active = true) where T : Component
	{
		GameObject go = Sprite(name, parent, null, "UI", active);
		go.AddComponent<ScaleUpEffect>();
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Makes count UI sprites numbered from 1, e.g. prefix "NewAxe" with count 3 gives NewAxe1,
	/// NewAxe2, NewAxe3.
	/// </summary>
	static GameObject[] Sprites(string prefix, GameObject parent, int count)
	{
		var list = new GameObject[count];
		for (int i = 0; i < count; i++) list[i] = Sprite(prefix + (i + 1), parent, null, "UI");
		return list;
	}

	/// <summary>
	/// Adds count separate AudioSource components to the same object, so several sounds can play at
	/// once from it.
	/// </summary>
	static void AudioSources(GameObject go, int count)
	{
		for (int i = 0; i < count; i++) go.AddComponent<AudioSource>();
	}

	// A knight or skeleton: body, head, boots, four weapons (one in hand), its weapon sounds.
	static GameObject Wielder(string name, GameObject parent, string tag, string layer, string weaponLayer, bool kinematic)
	{
		// The root body carries the caller's tag, layer and kinematic flag; every part below
		// except the weapons shares its layer.
		GameObject body = Body(name, parent, tag, layer, kinematic);
		// Head and boots are physical children with their own rigidbody, collider and hinge,
		// tagged Head or Boot so collisions can tell the parts apart.
		Body("Head", body, "Head", layer).AddComponent<HingeJoint2D>();
		Body("LeftBoot", body, "Boot", layer).AddComponent<HingeJoint2D>();
		Body("RightBoot", body, "Boot", layer).AddComponent<HingeJoint2D>();
		// All four weapons are built for every wielder; the weapon layer keeps them apart from the
		// body layer, e.g. HeroWeapon for the hero and EnemyWeapon for skeletons.
		foreach (string weaponName in WeaponNames)
		{
			GameObject weapon = Body(weaponName, body, "Weapon", weaponLayer);
			weapon.AddComponent<SpringJoint2D>();
			weapon.AddComponent<WieldedWeapon>();
			Sprite("Gauntlet", weapon);
			Obj("TrailAnchor", weapon).AddComponent<TrailRenderer>();
			GameObject electricity = Sprite("ElectricityParent", weapon);
			electricity.AddComponent<tk2dSpriteAnimator>();
			electricity.AddComponent<ElectricityAnim>();
			// Only wielders tagged Enemy, which means skeletons and bosses, get the hidden
			// SkullPowerShine; hero weapons leave it unassigned.
			if (tag == "Enemy") weapon.GetComponent<WieldedWeapon>().SkullPowerShine = Sprite("SkullPowerShine", weapon, null, null, false);
			// Only the Scimitar starts active, so a new wielder holds the first weapon of
			// WeaponNames and the other three wait hidden.
			weapon.SetActive(weaponName == "Scimitar");
		}
		GameObject sounds = Obj("WeaponAudio", body);
		// Ten sources on WeaponAudio serve the weapon sounds; MuteIfSoundFXOff sits beside them on
		// the same object.
		AudioSources(sounds, 10);
		sounds.AddComponent<WeaponAudioController>();
		sounds.AddComponent<MuteIfSoundFXOff>();
		return body;
	}

	static GameObject Skeleton(string name, GameObject parent)
	{
		// Skeletons are non-kinematic wielders tagged and layered Enemy, with weapons on
		// EnemyWeapon.
		GameObject body = Wielder(name, parent, "Enemy", "Enemy", "EnemyWeapon", false);
		body.AddComponent<EnemyType>();
		Enemy enemy = body.AddComponent<Enemy>();
		// Passing true includes inactive children, so the list holds 8 colliders: body, head, two
		// boots and all four weapons, including the three hidden ones.
		enemy.CharacterColliders = body.GetComponentsInChildren<BoxCollider2D>(true);
		enemy.OriginalPhysicsMaterial = new PhysicsMaterial2D();
		enemy.PhysicsMaterialInRagDoll = new PhysicsMaterial2D();
		// An empty array rather than null, so code walking the officer sprites finds nothing to do
		// for these plain skeletons.
		enemy.OfficerSprites = new tk2dSprite[0];
		return body;
	}

	/// <summary>
	/// Makes count children with the same name through the given factory, then puts
	/// LevelObjectLauncher on the parent once those children are already under it.
	/// </summary>
	static LevelObjectLauncher Launcher(string name, GameObject parent, string childName, int count, Func<string, GameObject, GameObject> make)
	{
		GameObject launcher = Obj(name, parent);
		for (int i = 0; i < count; i++) make(childName, launcher);
		return launcher.AddComponent<LevelObjectLauncher>();
	}

	static GameObject Container(string name, GameObject parent)
	{
		// Barrels, boxes, chests and falling skulls all share this breakable body on the Breakable
		// tag and layer.
		GameObject go = Body(name, parent, "Breakable", "Breakable");
		go.AddComponent<Breakable>();
		return go;
	}

	// A child on its own layer with a round trigger collider, named as its layer.
	static GameObject Trigger(string layer, GameObject parent, float radius = 0.5f)
	{
		// The child takes the layer name as both its name and its layer, e.g. "SkullTrigger" on
		// layer SkullTrigger; the default radius is 0.5.
		GameObject trigger = Obj(layer, parent, null, layer);
		CircleCollider2D circle = trigger.AddComponent<CircleCollider2D>();
		circle.isTrigger = true;
		circle.radius = radius;
		return trigger;
	}

	static GameObject FallingSkull(string name, GameObject parent)
	{
		GameObject skull = Container(name, parent);
		// GameObject.Find only sees existing active objects, so this relies on BuildLevel making
		// EnemiesParent before BuildLaunchers calls this.
		Trigger("SkullTrigger", skull).AddComponent<Skull>().EnemiesLauncherObject = GameObject.Find("EnemiesParent");
		return skull;
	}

	static GameObject Collectable(string name, GameObject parent)
	{
		// The item body sits on the Collectables layer while its trigger child sits on
		// CollectablesTrigger, so pickup overlap is sensed separately from the body's physics.
		GameObject item = Body(name, parent, "Collectable", "Collectables");
		item.AddComponent<Collectable>();
		Trigger("CollectablesTrigger", item).AddComponent<CollectablesTrigger>();
		return item;
	}

	static GameObject FireBall(string name, GameObject parent)
	{
		GameObject ball = Body(name, parent, "FireBall", "Default");
		ball.AddComponent<AudioSource>();
		// The fire ball's trigger uses radius 3 instead of the 0.5 default; the same object is
		// stored on the script below.
		GameObject trigger = Trigger("FireBallTrigger", ball, 3f);
		trigger.AddComponent<FireBallTrigger>();
		FireBall script = ball.AddComponent<FireBall>();
		script.FireBallTrigger = trigger;
		script.BlastParticles = Particles("BlastParticles", ball);
		script.SmokeBlastParticles = Particles("SmokeBlastParticles", ball);
		return ball;
	}

	static GameObject Arrow(string name, GameObject parent)
	{
		GameObject arrow = Body(name, parent, "Arrow", "Default");
		arrow.AddComponent<Arrow>();
		// The head is a separate physical child, explicitly Untagged, carrying its own ArrowHead
		// script.
		Body("ArrowHead", arrow, "Untagged", "Default").AddComponent<ArrowHead>();
		return arrow;
	}

	static GameObject Effect(string name, GameObject parent)
	{
		// Spark, hit, electricity and hit-particle pools are all this Effect-tagged sprite that
		// plays its animation once.
		GameObject effect = Sprite(name, parent, "Effect");
		effect.AddComponent<PlayOnceAnimEffect>();
		return effect;
	}

	static PlayerButton ControlButton(string name, GameObject parent, bool active = true)
	{
		GameObject button = Sprite(name, parent, null, "UI", active);
		PlayerButton script = button.AddComponent<PlayerButton>();
		// Each button's pressed-state sprite starts hidden under the button.
		script.PressedFX = Sprite("PressedFX", button, null, "UI", false);
		return script;
	}

	// ---------- the level scene "Game"

	static void BuildLevel()
	{
		// the level arrays wake first: the game master reads them in its Awake
		Obj("LevelArraysInfo").AddComponent<LevelArraysInfo>();
		// SceneController and GameMaster share one object, and both sounds are children of it, so
		// the game master can play them.
		GameObject gm = Obj("GameMaster");
		gm.AddComponent<SceneController>();
		GameMaster master = gm.AddComponent<GameMaster>();
		master.MissionFailedSound = Obj("MissionFailedSound", gm).AddComponent<AudioSource>();
		master.VictorySound = Obj("VictorySound", gm).AddComponent<AudioSource>();

		// The music player is found by its MusicPlayer tag; LevelMusic gets a blank clip so the
		// manager has one to hand over.
		GameObject music = Obj("MusicPlayer", null, "MusicPlayer");
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicPlayer>();
		Obj("LevelMusic").AddComponent<MusicManager>().LevelMusic = new AudioClip();

		// Tagged MainCamera; BuildScenery later copies this camera's position onto the foreground
		// decoration.
		GameObject cam = Obj("Main Camera", null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		cam.AddComponent<Properties>();
		cam.AddComponent<CameraMovement>();
		cam.AddComponent<CameraShake>();
		// The UI camera sits on the UI layer; its Camera is passed down for touch control and
		// score placement.
		GameObject uiCam = Obj("UICamera", null, null, "UI");
		Camera uiCamera = uiCam.AddComponent<Camera>();
		uiCam.AddComponent<UICamera>();
		GameObject fgCam = Obj("FGCamera");
		fgCam.AddComponent<Camera>();
		fgCam.AddComponent<FGCamera>();

		Obj("Achievements").AddComponent<Achievements>();
		Obj("AdsByUnity").AddComponent<AdsByUnity>();

		// Bosses and arenas come before the heroes; BuildInterface later finds
		// LevelSpecificObjects by name, so BuildArenas must run before it.
		BossParent bossParent = BuildBosses();
		BuildArenas();
		// Both knights are kinematic wielders with separate tags, layers and weapon layers, so
		// player 1 and player 2 can be told apart in collisions.
		GameObject hero = Wielder("Hero", null, "Player", "Hero", "HeroWeapon", true);
		GameObject hero2 = Wielder("Hero2", null, "Player2", "Hero2", "Hero2Weapon", true);
		hero.AddComponent<Hero>();
		hero2.AddComponent<Hero>();
		// The pink knight has only a body and a head, with no joint, boots or weapons.
		GameObject pink = Body("PinkKnight", null, "PinkKnight", "PinkKnight", true);
		Body("Head", pink, "Head", "PinkKnight");
		pink.AddComponent<PinkKnight>();

		GameObject enemies = Obj("EnemiesParent");
		// Six skeletons all named Skeleton form the enemy pool; the launcher goes on the parent
		// after them.
		for (int i = 0; i < 6; i++) Skeleton("Skeleton", enemies);
		enemies.AddComponent<LevelObjectLauncher>();

		BuildLaunchers();
		// Six parents with three systems each, e.g. SmokeParticlesParent holding three
		// SmokeParticles, 18 systems in all.
		foreach (string parent in new[] { "Smoke", "Explosion", "Electrixplosion", "Spark", "Shatter", "PowerUp" })
		{
			GameObject systems = Obj(parent + "ParticlesParent");
			for (int i = 0; i < 3; i++) Particles(parent + "Particles", systems);
		}

		// BuildInterface runs after heroes, bosses and arenas exist because it reads Hero
		// components and finds LevelSpecificObjects; BuildScenery runs last because it finds UI
		// and UICamera.
		BuildInterface(hero, hero2, bossParent, uiCamera);
		BuildScenery(cam);
	}

	static BossParent BuildBosses()
	{
		GameObject bosses = Obj("BossParent");
		BossParent script = bosses.AddComponent<BossParent>();
		// Seven boss slots, each a full skeleton named Boss with its Enemy set up, kept in order
		// on BossParent.
		script.BossesInArray = new GameObject[7];
		for (int i = 0; i < 7; i++) script.BossesInArray[i] = Skeleton("Boss", bosses);
		return script;
	}

	// One folder for each of the 14 arenas, each with its limits, start places and ground.
	static void BuildArenas()
	{
		GameObject levels = Obj("LevelSpecificObjects");
		// Fourteen folders named Level1 to Level14, each carrying LevelSetup;
		// ActivateTheRightLevel receives them in that order.
		var folders = new GameObject[14];
		for (int i = 0; i < 14; i++)
		{
			GameObject folder = folders[i] = Obj("Level" + (i + 1), levels);
			folder.AddComponent<LevelSetup>();
			// Every arena gets the same placeholder marks: spawn limits at x -12 and 12, a camera
			// box from (-8,-2) to (8,6) at z -10, and knights starting at x -3 and 3.
			Obj("LevelSpawnLimitLeft", folder).transform.position = new Vector3(-12f, 0f, 0f);
			Obj("LevelSpawnLimitRight", folder).transform.position = new Vector3(12f, 0f, 0f);
			Obj("CameraLimitDownLeft", folder).transform.position = new Vector3(-8f, -2f, -10f);
			Obj("CameraLimitUpRight", folder).transform.position = new Vector3(8f, 6f, -10f);
			Obj("HeroStartPos", folder).transform.position = new Vector3(-3f, 1f, 0f);
			Obj("Hero2StartPos", folder).transform.position = new Vector3(3f, 1f, 0f);
			GameObject ground = Body("Ground", folder, "Ground", "Ground", true);
			// Ground and island joints, float and spring parts exist but start disabled; only
			// CenterOfMass and the rotating ground's script start enabled.
			ground.AddComponent<HingeJoint2D>().enabled = false;
			GameObject island = Body("FloatingIsland", ground, "Ground", "Ground", true);
			island.AddComponent<FloatObject>().enabled = false;
			island.AddComponent<CenterOfMass>();
			island.AddComponent<SpringJoint2D>().enabled = false;
			island.AddComponent<DistanceJoint2D>().enabled = false;
			GameObject rotating = Body("RotatingGround", ground, "Ground", "Ground", true);
			RotateGroundByItself rotation = rotating.AddComponent<RotateGroundByItself>();
			GameObject preventer = Obj("ClimbPreventer", rotating);
			preventer.AddComponent<BoxCollider2D>().isTrigger = true;
			// The climb preventer is handed the rotating ground's script directly rather than
			// finding it.
			preventer.AddComponent<ClimbPreventer>().RGBIScript = rotation;
		}
		ActivateTheRightLevel script = levels.AddComponent<ActivateTheRightLevel>();
		script.LevelFolders = folders;
	}

	static void BuildLaunchers()
	{
		GameObject handler = Obj("LauncherHandler");
		GameObject collectables = Obj("CollectablesParent", handler);
		// Six kinds of three each make 18 collectables under one parent, with six audio sources
		// for CollectablesSound to play on.
		foreach (string kind in new[] { "GemBig", "GemSmall", "HeartBig", "HeartSmall", "GoldBig", "GoldSmall" })
			for (int i = 0; i < 3; i++) Collectable(kind, collectables);
		AudioSources(collectables, 6);
		collectables.AddComponent<CollectablesSound>();

		LauncherHandler script = handler.AddComponent<LauncherHandler>();
		script.BarrelLauncher = Launcher("BarrelsParent", handler, "Barrel", 3, Container);
		script.BoxLauncher = Launcher("BoxesParent", handler, "Box", 3, Container);
		script.ChestLauncher = Launcher("ChestsParent", handler, "Chest", 2, Container);
		script.SkullsLauncher = Launcher("SkullsParent", handler, "Skull", 4, FallingSkull);
		script.FireBallsLauncher = Launcher("FireBallsParent", handler, "FireBall", 3, FireBall);
		script.ArrowLauncher = Launcher("ArrowsParent", handler, "Arrow", 3, Arrow);
		// The collectables launcher is added to the existing CollectablesParent, because its
		// children were made above by the loop rather than through Launcher.
		script.CollectablesLauncher = collectables.AddComponent<LevelObjectLauncher>();
		script.SparkLauncher = Launcher("SparksParent", handler, "Spark", 3, Effect);
		script.HitEffectLauncher = Launcher("HitEffectsParent", handler, "HitEffect", 3, Effect);
		script.ElectricityLauncher = Launcher("ElectricityEffectsParent", handler, "Electricity", 3, Effect);
		script.HitParticleLauncher = Launcher("HitParticlesParent", handler, "HitParticle", 3, Effect);
		// All eleven launchers again as one array, in the same order as the fields assigned above.
		script.Launchers = new[] { script.BarrelLauncher, script.BoxLauncher, script.ChestLauncher, script.SkullsLauncher,
			script.FireBallsLauncher, script.ArrowLauncher, script.CollectablesLauncher, script.SparkLauncher,
			script.HitEffectLauncher, script.ElectricityLauncher, script.HitParticleLauncher };
	}

	static void BuildInterface(GameObject hero, GameObject hero2, BossParent bossParent, Camera uiCamera)
	{
		GameObject ui = Obj("UI", null, null, "UI");

		// HP and mana bars: ScaleHPBars halves the frames in co-op, the knights scale the fills
		GameObject bars = Obj("HPBars", ui);
		// Collects the four bar frames, hero HP and mana then Hero2 HP and mana, for ScaleHPBars.
		var frames = new List<GameObject>();
		foreach (GameObject knight in new[] { hero, hero2 })
		{
			// Names derive from the knight, e.g. HeroHPBarFrame and Hero2HPBarFrame; the fill
			// sprite is a child of its frame.
			GameObject hpFrame = Sprite(knight.name + "HPBarFrame", bars);
			GameObject manaFrame = Sprite(knight.name + "ManaBarFrame", bars);
			knight.GetComponent<Hero>().HPBar = Sprite(knight.name + "HPBar", hpFrame);
			knight.GetComponent<Hero>().ManaBar = Sprite(knight.name + "ManaBar", manaFrame);
			// the fills are made first, so that they move with their frames
			hpFrame.transform.localPosition = manaFrame.transform.localPosition = new Vector3(knight == hero ? -5f : 5f, 0f, 0f);
			frames.Add(hpFrame);
			frames.Add(manaFrame);
			if (knight == hero2)
			{
				// Only the second knight's frames are hidden in single-player games.
				hpFrame.AddComponent<InactivateIfSinglePlayer>();
				manaFrame.AddComponent<InactivateIfSinglePlayer>();
			}
		}
		bars.AddComponent<ScaleHPBars>().ObjectsToScaleDown = frames.ToArray();

		// The briefing text carries MissionBriefing, which needs BossParent, and
		// MissionTypeGraphics on the same object.
		tk2dTextMesh briefing = Text("MissionBriefing", ui);
		briefing.gameObject.AddComponent<MissionBriefing>().BossParentScript = bossParent;
		briefing.gameObject.AddComponent<MissionTypeGraphics>();

		GameObject pauseButton = Sprite("PauseButton", ui);
		GameObject twoPlayerTutorial = Sprite("TwoPlayerTutorial", ui, null, null, false);
		// The two-player tutorial starts inactive, and its text child is handed the pause button.
		Sprite("TwoPlayerTutorialText", twoPlayerTutorial).AddComponent<TutorialText>().PauseButton = pauseButton;

		GameObject controls = Obj("Controls", ui);
		// player 2's buttons stay hidden until a two-knight game starts
		PlayerButton p1Button = ControlButton("P1Button", controls), p2Button = ControlButton("P2Button", controls, false);
		// Player 1's round and half buttons start active; the half buttons are placed at (-6,-4)
		// and (-3,-4).
		PlayerButton p1Left = ControlButton("P1LeftButton", controls), p1Right = ControlButton("P1RightButton", controls);
		PlayerButton p1LeftHalf = ControlButton("P1LeftButtonHalf", controls), p1RightHalf = ControlButton("P1RightButtonHalf", controls);
		PlayerButton p2Left = ControlButton("P2LeftButton", controls, false), p2Right = ControlButton("P2RightButton", controls, false);
		p1LeftHalf.transform.localPosition = new Vector3(-6f, -4f, 0f);
		p1RightHalf.transform.localPosition = new Vector3(-3f, -4f, 0f);

		GameObject p1Ready = Sprite("P1ReadyButton", ui);
		// Only player 1's ready button gets a script; P2ReadyButton is a plain sprite that
		// ChooseWeapon stores for the second chooser.
		p1Ready.AddComponent<P1ReadyButton>();
		p1Ready.transform.localPosition = new Vector3(-4f, -3f, 0f);
		GameObject p2Ready = Sprite("P2ReadyButton", ui);

		// the weapon choices start before the menu hides the second one
		GameObject folderP1 = Obj("ChooseWeaponFolderP1", ui), folderP2 = Obj("ChooseWeaponFolderP2", ui);
		// Each chooser is tied to its own knight's Hero and ready button; the menu is created only
		// after both exist.
		ChooseWeaponButton chooseP1 = ChooseWeapon("ChooseWeaponP1", folderP1, hero, p1Ready);
		ChooseWeaponButton chooseP2 = ChooseWeapon("ChooseWeaponP2", folderP2, hero2, p2Ready);
		InGameMenu menu = Obj("InGameMenu", ui).AddComponent<InGameMenu>();

		// the mission briefing (tutorial): it starts after the menu, which shows and hides it
		tk2dTextMesh tutorialText = Text("InGameTutorial", ui);
		// The tutorial's five content sprites are children of its text object; the boss page also
		// shows BossTutorialText and reads BossParent.
		InGameTutorial tutorial = tutorialText.gameObject.AddComponent<InGameTutorial>();
		tutorial.DMContent = Sprite("DMContent", tutorialText.gameObject);
		tutorial.DefContent = Sprite("DefContent", tutorialText.gameObject);
		tutorial.SkullContent = Sprite("SkullContent", tutorialText.gameObject);
		tutorial.VSContent = Sprite("VSContent", tutorialText.gameObject);
		tutorial.BossContent = Sprite("BossContent", tutorialText.gameObject);
		BossLevelTutorial bossTutorial = tutorial.BossContent.AddComponent<BossLevelTutorial>();
		bossTutorial.BossParentScript = bossParent;
		bossTutorial.TutorialText = Text("BossTutorialText", tutorial.BossContent);

		// The high-score text is a child of the tutorial text, so it shows and hides with it; the
		// menu receives it below.
		tk2dTextMesh briefingHighScore = Text("MissionBriefingHighScore", tutorialText.gameObject);
		tutorial.ChooseWeaponP1 = chooseP1;
		tutorial.ChooseWeaponP2 = chooseP2;
		// Both choosers get the same wiring: player 1's controls as the player's own buttons and
		// player 2's as the other player's.
		foreach (ChooseWeaponButton choose in new[] { chooseP1, chooseP2 })
		{
			choose.InGameMenuScript = menu;
			choose.TwoPlayerTutorial = twoPlayerTutorial;
			choose.InGameTutorial = tutorialText.gameObject;
			choose.PauseButton = pauseButton;
			choose.PlayerControlButton = p1Button.gameObject;
			choose.PlayerControlTwoButtonsLeft = p1LeftHalf.gameObject;
			choose.PlayerControlTwoButtonsRight = p1RightHalf.gameObject;
			choose.PlayerOneControlTwoButtonsRoundLeft = p1Left.gameObject;
			choose.PlayerOneControlTwoButtonRoundRight = p1Right.gameObject;
			choose.AnotherPlayerControlButton = p2Button.gameObject;
			choose.AnotherPlayerControlTwoButtonsLeft = p2Left.gameObject;
			choose.AnotherPlayerControlTwoButtonsRight = p2Right.gameObject;
			choose.ChooseWeaponFolderP2 = folderP2;
		}

		// the screens of the in-game menu
		menu.ToMainButton = Sprite("ToMainButton", ui);
		menu.RestartButton = Sprite("RestartButton", ui);
		menu.ContinueGameButton = Sprite("ContinueGameButton", ui);
		menu.MissionBriefing = briefing.gameObject;
		menu.MissionBriefingHighScoreText = briefingHighScore;
		menu.PauseButton = pauseButton;
		menu.StartTutorial = tutorialText.gameObject;
		menu.TwoPlayerTutorial = twoPlayerTutorial;
		menu.HowToPlayMenu = Sprite("HowToPlayMenu", ui);
		menu.FirstTimeHowToPayMenu = Sprite("FirstTimeHowToPlayMenu", ui);
		menu.ChooseWeaponFolderP1 = folderP1;
		menu.ChooseWeaponFolderP2 = folderP2;
		menu.P1ReadyButton = p1Ready;
		menu.P2ReadyButton = p2Ready;
		menu.P1Button = p1Button.gameObject;
		menu.P2Button = p2Button.gameObject;
		menu.P1LeftButton = p1Left.gameObject;
		menu.P1RightButton = p1Right.gameObject;
		menu.P1LeftButtonHalf = p1LeftHalf.gameObject;
		menu.P1RightButtonHalf = p1RightHalf.gameObject;
		menu.P2LeftButton = p2Left.gameObject;
		menu.P2RightButton = p2Right.gameObject;
		menu.GreenWinsRound = Text("GreenWinsRound", ui, "GREEN WINS THE ROUND!").gameObject;
		menu.PurpleWinsRound = Text("PurpleWinsRound", ui, "PURPLE WINS THE ROUND!").gameObject;
		menu.EveryplayReplayButton = Sprite("EveryplayReplayButton", ui);
		menu.WaveCounterUI = Sprite("WaveCounterUI", ui);

		GameObject deathMatch = menu.DeathMatchUI = Sprite("DeathMatchUI", ui);
		GameObject skullsUI = menu.SkullsFallingUI = Sprite("SkullsFallingUI", ui);
		// Found by name, so BuildArenas must already have run; the two counters are handed to the
		// level script, not to the menu.
		ActivateTheRightLevel levels = GameObject.Find("LevelSpecificObjects").GetComponent<ActivateTheRightLevel>();
		// The death-match counter is a Scaled text mesh, so it also carries a sprite and
		// ScaleUpEffect.
		levels.DeathMatchCounterTextMesh = Scaled<tk2dTextMesh>("DeathMatchCounter", deathMatch);
		levels.SkullCounterTextMesh = Text("SkullCounter", skullsUI);

		menu.VictoryScreen = Text("VictoryScreen", ui, "VICTORY!").gameObject;
		menu.NextLevelButtonVictoryScreen = Sprite("NextLevelButtonVictory", menu.VictoryScreen);
		menu.NextLevelButtonDisabledVictoryScreen = Sprite("NextLevelButtonDisabledVictory", menu.VictoryScreen);
		// The ending button sits in the victory screen and shares that screen's two next-level
		// buttons with the menu.
		CampaignEndingButton ending = Text("CampaignEndingButton", menu.VictoryScreen, "THE END").gameObject.AddComponent<CampaignEndingButton>();
		ending.MenuButton = Sprite("VictoryMenuButton", menu.VictoryScreen);
		ending.RestartButton = Sprite("VictoryRestartButton", menu.VictoryScreen);
		ending.NextLevelButton = menu.NextLevelButtonVictoryScreen;
		ending.NextLevelDisabledButton = menu.NextLevelButtonDisabledVictoryScreen;

		menu.DefeatScreen = Text("DefeatScreen", ui, "DEFEAT!").gameObject;
		menu.NextLevelButtonDefeatScreen = Sprite("NextLevelButtonDefeat", menu.DefeatScreen);
		menu.NextLevelButtonDisabledDefeatScreen = Sprite("NextLevelButtonDisabledDefeat", menu.DefeatScreen);
		// Defeat tips: MessageHandler writes its messages into TipText on the defeat screen.
		Obj("Tips", menu.DefeatScreen).AddComponent<MessageHandler>().TextMeshForMessages = Text("TipText", menu.DefeatScreen);
		menu.VSGreenWinsScreen = Text("VSGreenWinsScreen", ui, "GREEN WINS!").gameObject;
		menu.VSPurpleWinsScreen = Text("VSPurpleWinsScreen", ui, "PURPLE WINS!").gameObject;

		tk2dTextMesh counter = Text("StartCounter", ui);
		counter.gameObject.AddComponent<StartCounter>();
		menu.StartCounter = counter.gameObject;

		// Two VSStars objects, PlayerID 1 and 2, each with five whole stars, each holding an
		// active-star child.
		GameObject vsui = menu.VSUI = Obj("VSUI", ui);
		vsui.AddComponent<VSUI>();
		for (int player = 1; player <= 2; player++)
		{
			VSStars stars = Obj("VSStarsP" + player, vsui).AddComponent<VSStars>();
			stars.PlayerID = player;
			stars.StarsWhole = new GameObject[5];
			stars.StarsActive = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				// Scaled<AudioSource> gives each whole star a sprite, a ScaleUpEffect and its own
				// AudioSource; the active star inherits the UI layer from it.
				stars.StarsWhole[i] = Scaled<AudioSource>("StarWhole" + (i + 1), stars.gameObject).gameObject;
				stars.StarsActive[i] = Sprite("StarActive" + (i + 1), stars.StarsWhole[i]);
			}
		}

		// The score UI is built before the star flow because BuildStarFlow finds ScoreText by
		// name.
		menu.ScoreUIObject = BuildScoreUI(ui, uiCamera);
		BuildStarFlow(ui, hero, hero2);

		BonusMessageHandler bonus = Obj("BonusMessages", ui).AddComponent<BonusMessageHandler>();
		bonus.BonusTextMeshes = new tk2dTextMesh[4];
		// Four text meshes all named BonusMessage under one handler.
		for (int i = 0; i < 4; i++) bonus.BonusTextMeshes[i] = Text("BonusMessage", bonus.gameObject);

		// Touch input lives on the UI camera object and gets all eight control buttons, both
		// players' round and half buttons.
		TouchControl touch = uiCamera.gameObject.AddComponent<TouchControl>();
		touch.UICam = uiCamera;
		touch.Player1Button = p1Button;
		touch.Player2Button = p2Button;
		touch.Player1ButtonLeft = p1Left;
		touch.Player1ButtonRight = p1Right;
		touch.Player1ButtonLeftHalf = p1LeftHalf;
		touch.Player1ButtonRightHalf = p1RightHalf;
		touch.Player2ButtonLeft = p2Left;
		touch.Player2ButtonRight = p2Right;

		// The tweak menu starts inactive and is tied to the hero's Scimitar weapon, the one
		// Wielder leaves active.
		TweakMenu tweak = Obj("TweakMenu", ui, null, null, false).AddComponent<TweakMenu>();
		tweak.WeaponScript = hero.transform.FindChild("Scimitar").GetComponent<WieldedWeapon>();
		tweak.WeaponRotationSpeedSlider = Sprite("WeaponRotationSpeedSlider", tweak.gameObject).AddComponent<tk2dUIScrollbar>();
		tweak.WeaponRotOutput = Text("WeaponRotOutput", tweak.gameObject);

		// Only these four buttons get a sound item.
		foreach (GameObject button in new[] { pauseButton, menu.ToMainButton, menu.RestartButton, menu.ContinueGameButton })
			button.AddComponent<tk2dUISoundItem>();
	}

	static ChooseWeaponButton ChooseWeapon(string name, GameObject folder, GameObject hero, GameObject readyButton)
	{
		GameObject holder = Obj(name, folder);
		ChooseWeaponButton choose = holder.AddComponent<ChooseWeaponButton>();
		choose.HeroScriptInUse = hero.GetComponent<Hero>();
		choose.ReadyButton = readyButton;
		choose.NextWeaponButton = Sprite("NextWeaponButton", holder);
		choose.PreviousWeaponButton = Sprite("PreviousWeaponButton", holder);
		choose.ChooseWeaponText = Text("ChooseWeaponText", holder, "CHOOSE\nWEAPONS!").gameObject;
		choose.DarkenedBG = Sprite("DarkenedBG", holder);
		choose.NewWeaponLabel = Text("NewWeaponLabel", holder, "NEW!").gameObject;
		choose.UpgradedWeaponLabel = Text("UpgradedWeaponLabel", holder, "UPGRADED!").gameObject;
		choose.InactiveInVSMode = new[] { Sprite("WeaponChoiceFrame", holder) };
		for (int i = 0; i < 4; i++)
		{
			GameObject button = Sprite(WeaponNames[i] + "Button", holder);
			// Buttons step 2 units apart from x -3: Scimitar at -3, BroadSword at -1, Axe at 1,
			// TwinBlade at 3.
			button.transform.localPosition = new Vector3(-3f + 2f * i, 0f, 0f);
			ChooseWeaponIndividualButton levels = button.AddComponent<ChooseWeaponIndividualButton>();
			levels.WeaponLevelOne = Sprite("WeaponLevelOne", button);
			levels.WeaponLevelTwo = Sprite("WeaponLevelTwo", button);
			levels.WeaponLevelThree = Sprite("WeaponLevelThree", button);
			// Index i follows WeaponNames, so unlock order equals that list; each button has a
			// matching Locked sprite beside it, not under it.
			choose.WeaponButtonsInUnlockOrder[i] = button;
			choose.WeaponButtonsInUnlockOrderLocked[i] = Sprite(WeaponNames[i] + "ButtonLocked", holder);
		}
		return choose;
	}

	static GameObject BuildScoreUI(GameObject ui, Camera uiCamera)
	{
		GameObject scoreObject = Obj("ScoreUI", ui);
		scoreObject.AddComponent<AudioSource>();
		scoreObject.AddComponent<ScaleUpEffect>();
		scoreObject.AddComponent<UIPositionOnScreen>().CameraToUse = uiCamera;
		ScoreUI score = scoreObject.AddComponent<ScoreUI>();
		// A fixed offset of 1 for the one-player layout; the score object also carries its own
		// position, scale-in and audio components.
		score.OnePlayerUIPositionFromUp = 1f;
		score.ScoreText = Text("ScoreText", scoreObject);
		score.MissionEndScoreText = Scaled<tk2dTextMesh>("MissionEndScoreText", scoreObject);
		GameObject highScore = Sprite("HighScore", scoreObject, null, "UI");
		highScore.AddComponent<ScaleUpEffect>();
		highScore.AddComponent<PingPongScaleWithRealTime>().enabled = false;
		score.HighScoreText = Text("HighScoreText", highScore);
		score.NewWeaponUnlockedObject = Text("NewWeaponUnlocked", scoreObject, "NEW WEAPON UNLOCKED!").gameObject;
		score.StarFlowParticleSystem = Particles("StarFlowParticles", scoreObject);
		score.BehindStarParticleSystem = Particles("BehindStarParticles", scoreObject);
		score.StarFlowTarget = Obj("StarFlowTarget", scoreObject);
		score.ObjectToMoveTargetTo = Obj("StarsPosition", scoreObject);
		var stars = new GameObject[3];
		// Three star holders, each with sound and scaling, hold stars that start hidden; they are
		// handed out as first, second and third.
		for (int i = 0; i < 3; i++)
		{
			GameObject holder = Sprite("StarHolder" + (i + 1), scoreObject, null, "UI");
			holder.AddComponent<AudioSource>();
			holder.AddComponent<ScaleUpEffect>();
			holder.AddComponent<PingPongScaleWithRealTime>().enabled = false;
			stars[i] = Sprite("Star" + (i + 1), holder, null, "UI", false);
		}
		score.FirstStar = stars[0];
		score.SecondStar = stars[1];
		score.ThirdStar = stars[2];
		score.UnloadShine = Sprite("UnloadShine", scoreObject);
		score.HighScoreParticles = Particles("HighScoreParticles", scoreObject);
		score.HighScoreShine = Sprite("HighScoreShine", scoreObject);
		score.NewWeaponScimitars = Sprites("NewScimitar", scoreObject, 3);
		score.NewWeaponBroadSwords = Sprites("NewBroadSword", scoreObject, 3);
		score.NewWeaponAxes = Sprites("NewAxe", scoreObject, 3);
		score.NewWeaponTwinBlades = Sprites("NewTwinBlade", scoreObject, 3);
		score.HowToGainPointsTip = Scaled<tk2dTextMesh>("HowToGainPointsTip", scoreObject).gameObject;
		// Scaled returns the text mesh, but only the object is stored, so the tip text is set
		// through GetComponent.
		score.HowToGainPointsTip.GetComponent<tk2dTextMesh>().text = "FEWER MISTAKES AND MORE KILLS GIVE MORE STARS!";
		return scoreObject;
	}

	static void BuildStarFlow(GameObject ui, GameObject hero, GameObject hero2)
	{
		StarFlow flow = Obj("StarFlow", ui).AddComponent<StarFlow>();
		// Local helper: each flow system is a child of StarFlow with ParticleAttractTimed on it.
		ParticleSystem Flow(string name)
		{
			ParticleSystem system = Particles(name, flow.gameObject);
			system.gameObject.AddComponent<ParticleAttractTimed>();
			return system;
		}
		flow.StarParticles = Flow("StarFlowParticles");
		flow.HealthParticles = Flow("HealthFlowParticles");
		flow.ManaParticles = Flow("ManaFlowParticles");
		// Found by name, so BuildScoreUI must have run first; index 0 of each target array is the
		// first knight and index 1 Hero2.
		flow.ScoreUITarget = GameObject.Find("ScoreText").transform;
		flow.HPBarTargets = new[] { hero.GetComponent<Hero>().HPBar.transform, hero2.GetComponent<Hero>().HPBar.transform };
		flow.ManaBarTargets = new[] { hero.GetComponent<Hero>().ManaBar.transform, hero2.GetComponent<Hero>().ManaBar.transform };
	}

	static void BuildScenery(GameObject cam)
	{
		GameObject background = Obj("HorizonBG");
		// Three mountains, then the horizon mover on the parent, then three clouds that each move
		// themselves.
		for (int i = 0; i < 3; i++) Sprite("Mountain", background);
		background.AddComponent<MoveHorizonBG>();
		for (int i = 0; i < 3; i++) Sprite("Cloud", background).AddComponent<CloudMovement>();

		GameObject fire = Obj("FireLevelObjects");
		FireLevelObjects fireScript = fire.AddComponent<FireLevelObjects>();
		// One ominous and one peaceful sky sprite, each wrapped in a single-entry array, plus four
		// particle systems; the fire one also gets the foreground sorting layer.
		fireScript.OminousSprites = new[] { Sprite("OminousSky", fire).GetComponent<tk2dSprite>() };
		fireScript.PositiveSprites = new[] { Sprite("PeacefulSky", fire).GetComponent<tk2dSprite>() };
		fireScript.SmokeParticles = Particles("SmokeParticles", fire);
		fireScript.FireParticles = Particles("FireParticles", fire);
		fireScript.AshParticles = Particles("AshParticles", fire);
		fireScript.PeacefulParticles = Particles("PeacefulParticles", fire);
		fireScript.FireParticles.gameObject.AddComponent<SortingLayerForeGround>();

		// Foreground art is a root sprite on the FG layer that takes the main camera's position on
		// start.
		GameObject foreground = Sprite("ForeGroundDecoration", null, null, "FG");
		foreground.AddComponent<InactivateToGainPerformance>();
		foreground.AddComponent<CopyPositionOnStart>().ObjectToCopyPositionFrom = cam;

		Text("FPSDisplay", null).gameObject.AddComponent<FPSDisplay>();
		FlashTexture flash = Obj("Flash").AddComponent<FlashTexture>();
		flash.FlashTexObject = Sprite("FlashTexture", flash.gameObject);
		// Finds UI and UICamera by name, both built earlier in BuildLevel, and places the side
		// panel with the UI camera.
		GameObject sidePanel = Sprite("SidePanel", GameObject.Find("UI"), null, "UI");
		sidePanel.AddComponent<UIPositionOnScreenHorizontal>().CameraToUse = GameObject.Find("UICamera").GetComponent<Camera>();
		sidePanel.AddComponent<ScaleFXOnEnable>();
	}

	// ---------- the menu scene "MainMenu"

	static void BuildMainMenu()
	{
		// LevelArraysInfo comes first here too, as in the level scene.
		Obj("LevelArraysInfo").AddComponent<LevelArraysInfo>();
		GameObject menuObject = Obj("MainMenu");
		MainMenu menu = menuObject.AddComponent<MainMenu>();
		menu.MainScreen = Text("MainScreen", menuObject, "SWORD KNIGHTS").gameObject;
		menu.MainScreen.AddComponent<AndroidBackButtonMainMenu>();
		menu.PlayersScreen = Text("PlayersScreen", menuObject, "SELECT LEVEL").gameObject;
		menu.PlayersScreen.AddComponent<AndroidBackButtonToMain>();
		menu.PlayersScreen.AddComponent<MenuMissionBriefing>();

		TwoPlayerMenuButton twoPlayers = Sprite("TwoPlayerButton", menu.PlayersScreen).AddComponent<TwoPlayerMenuButton>();
		twoPlayers.MainMenuScript = menu;
		twoPlayers.SecondPlayerEnabledSprite = Sprite("SecondPlayerEnabled", twoPlayers.gameObject);

		GameObject levelSelect = Obj("LevelSelect", menu.PlayersScreen);
		LevelSelectMenu select = levelSelect.AddComponent<LevelSelectMenu>();
		select.SelectionMarker = Sprite("SelectionMarker", levelSelect);
		for (int level = 1; level <= 60; level++)
		{
			// Level buttons are named "1" to "60" and laid out 15 to a row: level 1 at (0,0),
			// level 16 at (0,-1), level 60 at (14,-3).
			GameObject button = Sprite("" + level, levelSelect);
			button.transform.localPosition = new Vector3((level - 1) % 15, -((level - 1) / 15), 0f);
			LevelButton script = button.AddComponent<LevelButton>();
			script.LevelSelectMenuScript = select;
			script.MissionTypeDefeatEnemies = Sprite("MissionTypeDefeatEnemies", button);
			script.MissionTypeDefendPinkKnight = Sprite("MissionTypeDefendPinkKnight", button);
			script.MissionTypeCrushSkulls = Sprite("MissionTypeCrushSkulls", button);
			script.MissionTypeBossLevel = Sprite("MissionTypeBossLevel", button);
			script.MissionNumberText = Text("MissionNumber", button);
			// Each level button gets three star sprites, Star1 to Star3, and one marker sprite per
			// mission type.
			script.Stars = Sprites("Star", button, 3);
		}

		// Only the options screen starts inactive; the main and players screens start visible.
		GameObject options = Text("OptionsScreen", menuObject, "OPTIONS", false).gameObject;
		options.AddComponent<AndroidBackButtonToPlayerSelect>();
	}

	// ---------- the ending scene "CampaignOutro"

	static void BuildOutro()
	{
		GameObject outroObject = Obj("CampaignOutro");
		CampaignOutro outro = outroObject.AddComponent<CampaignOutro>();
		// The first two texts are stored both as text meshes and as the first two objects to
		// appear.
		outro.FirstTextMesh = Text("FirstText", outroObject, "THE UNDEAD LEGION IS NO MORE.");
		outro.SecondTextMesh = Text("SecondText", outroObject, "PEACE RETURNS TO THE ISLANDS.");
		outro.FirstToAppear = outro.FirstTextMesh.gameObject;
		outro.SecondToAppear = outro.SecondTextMesh.gameObject;
		outro.ThirdToAppear = Text("ThirdText", outroObject, "THANK YOU FOR PLAYING!").gameObject;
		// The main-menu text is a child of the third text, so it appears with it; the credits
		// sprite comes fourth.
		Text("MainMenuButton", outro.ThirdToAppear, "MAIN MENU");
		outro.FourthToAppear = Sprite("Credits", outroObject);
	}
}
