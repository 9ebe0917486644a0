// The host's part, played here in place of the Unity editor and player: the project's layers,
// resources, prefabs (plain values, blank placeholder art) and scene, and the loop that runs frames
// from the keys read on standard input.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Main must run Start before any Run. Start resets the engine, names the layers, seeds the random
/// generator and builds every template, and Run only steps frames of the scene that Start loaded.
/// </summary>
public static class Host {
	/// <summary>
	/// These names go to layers 8 upward in this order, so PlayerCollide is 8, Ground 13,
	/// DropFloorGround 14 and MiladyFleeCollide 15. Every Layer and GetMask call below relies on
	/// these names being set first.
	/// </summary>
	static readonly string[] layers = { "PlayerCollide", "MonsterCollide", "NoCollide", "PlayerProjectile", "MonsterProjectile", "Ground", "DropFloorGround", "MiladyFleeCollide" };
	/// <summary>
	/// These templates are made once per Start. Every character gets blood as its blood impact, and
	/// BuildScene clones guiManager and levelMaker each time a level is built.
	/// </summary>
	static GameObject blood, guiManager, levelMaker;

	public static void Main() {
		Start(32);
		// The engine shows its first screen before any key is read.
		System.Console.WriteLine(Run("2"));
		string line;
		while(!Engine.quit && (line = System.Console.ReadLine()) != null) {
			System.Console.WriteLine(Run(line));
		}
	}

	/// <summary>Runs one line of input: the keys held and a frame count (1 when none). Returns what OnGUI drew last, each once.</summary>
	public static string Run(string line) {
		// For example, "LeftArrow Space 10" holds LeftArrow and Space for ten frames, "Space"
		// holds Space for one frame, and an empty line runs one frame with no key held.
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		// Only the last word can be a count. TryParse leaves frames at 0 when it fails, which is
		// why the else branch sets it back to 1.
		if(words.Length > 0 && int.TryParse(words[words.Length - 1], out frames)) {
			words = words.Take(words.Length - 1).ToArray();
		} else {
			frames = 1;
		}
		// The held set is replaced, not added to, so any key not named on this line is released. A
		// word that is not a KeyCode name makes Enum.Parse throw before any frame runs.
		Input.SetKeys(words.Select(System.Enum.Parse<KeyCode>).ToArray());
		// A count of 0 or less steps nothing, and a quit stops the loop early, so fewer frames may
		// run than were asked for.
		for(int i = 0; i < frames && !Engine.quit; i++) {
			Engine.Step();
		}
		// GUI.drawn is cleared at each step, so only the last frame's draws come back. With a
		// count of 0, the previous line's draws are returned again, and Distinct prints two equal
		// texts once.
		return string.Join(" | ", GUI.drawn.Select(d => d.Key).Distinct());
	}

	/// <summary>What the project's settings, Resources folder and scene held.</summary>
	public static void Start(int seed) {
		Engine.Reset();
		for(int i = 0; i < layers.Length; i++) {
			LayerMask.SetLayerName(8 + i, layers[i]);
		}
		// Each of these two layers ignores all 32 layers, itself included, so objects on them
		// never collide or trigger with anything.
		for(int i = 0; i < 32; i++) {
			Physics2D.IgnoreLayerCollision(Layer("NoCollide"), i, true);
			Physics2D.IgnoreLayerCollision(Layer("MiladyFleeCollide"), i, true);
		}
		Random.InitState(seed);

		// This prefab is not put in Resources. Mans reads this field, so it must be set before
		// LevelMakerTemplate runs.
		blood = Engine.NewPrefab("BloodImpact");
		Resources.Add("Prefabs/GameManager", Engine.NewPrefab("GameManager").AddComponent<GameManager>().gameObject);
		Resources.Add("Prefabs/Powerup_Health", Pickup("Powerup_Health", 100f, 0f));
		Resources.Add("Prefabs/Powerup_Ethics", Pickup("Powerup_Ethics", 0f, 20f));
		Resources.Add("sounds/enemy_killed", Art<AudioClip>("enemy_killed"));
		// Frostdora is a 1 by 0.5 trigger with gravity scale 0, so it does not fall. Its
		// FrozenDebuff template stays outside Resources and is reached only through this prefab.
		GameObject frostdora = Moving("Frostdora", "Default", 1f, 0.5f, 0f, true);
		frostdora.AddComponent<Frostdora>().prefab_frozenDebuff = Engine.NewPrefab("FrozenDebuff").AddComponent<FrozenDebuff>().gameObject;
		Resources.Add("Prefabs/Frostdora", frostdora);

		GUIManager gui = Engine.NewPrefab("GUIManager").AddComponent<GUIManager>();
		gui.myStyle = new GUIStyle();
		// These textures carry only names. GUI.DrawTexture records the name, so names such as
		// heartFull are what Run prints for them.
		gui.blackTile = Art<Texture>("blackTile");
		gui.heartFull = Art<Texture>("heartFull");
		gui.heartHalf = Art<Texture>("heartHalf");
		gui.heartEmpty = Art<Texture>("heartEmpty");
		gui.frustrationBox = Art<Texture>("frustrationBox");
		gui.frustrationFill = Art<Texture>("frustrationFill");
		gui.how2Play = Art<Texture>("how2Play");
		guiManager = gui.gameObject;
		levelMaker = LevelMakerTemplate();

		// The Hall scene is built at once. A later Application.LoadLevel destroys the scene's root
		// objects that are not kept on load and calls BuildScene again, so each level gets fresh
		// clones.
		Engine.LoadFirstLevel("Hall", BuildScene);
	}

	static void BuildScene() {
		new GameObject("ApplicationBootObject").AddComponent<ApplicationBootObject>();
		// Instantiate adds "(Clone)" to the name, so the name is set back to let lookups by name
		// find GUIManager and LevelMaker.
		GameObject.Instantiate(guiManager).name = "GUIManager";
		new GameObject("InputManager").AddComponent<InputManager>();
		GameObject.Instantiate(levelMaker).name = "LevelMaker";
		new GameObject("Main Camera").AddComponent<FollowPlayerScript>();
		GameObject quad = new GameObject("FrustrationLightningQuad");
		quad.AddComponent<MeshFilter>();
		quad.AddComponent<MeshRenderer>().enabled = false;
	}

	static GameObject LevelMakerTemplate() {
		LevelMaker maker = Engine.NewPrefab("LevelMaker").AddComponent<LevelMaker>();
		PlayerMovement player = Mans<PlayerMovement>("Player", "PlayerCollide", 500f, Shot("PlayerShot", "PlayerProjectile", 1000f, 100f));
		player.prefab_particleHealed = Engine.NewPrefab("HealedParticle");
		player.fedoraReadyGameObject = Part("FedoraReady", player.gameObject, 0f, 0.75f);
		player.fedoraReadyGameObject.SetActive(false);
		maker.prefab_playermans = player.gameObject;

		maker.prefab_solidFloor = Solid("SolidFloor", "Ground", 2f, 0.5f);
		GameObject dropFloor = Solid("DropFloor", "DropFloorGround", 2f, 0.5f);
		dropFloor.AddComponent<DropFloorBehaviourScript>().platform = dropFloor.AddComponent<PlatformEffector2D>();
		maker.prefab_dropFloor = dropFloor;
		maker.prefab_crate16 = Solid("Crate16", "Ground", 1f, 1f);
		maker.prefab_crate32 = Solid("Crate32", "Ground", 2f, 2f);
		maker.prefab_changeUp = Solid("ChangeUp", "Ground", 2f, 2f);
		// This is a 4 by 2 trigger centred on ChangeUp. TellAIToJumpTrigger goes on the trigger's
		// child object, not on ChangeUp itself.
		Box(Part("JumpTrigger", maker.prefab_changeUp, 0f, 0f), 4f, 2f, true).gameObject.AddComponent<TellAIToJumpTrigger>();
		maker.prefab_exitDoor = Solid("ExitDoor", "Default", 1f, 3f, true);
		maker.prefab_exitDoor.AddComponent<ExitDoor>();

		GameObject enemyShot = Shot("EnemyShot", "MonsterProjectile", 600f, 50f);
		maker.prefab_milady = Enemy<MiladyMans>("Milady", AIEnemyBehaviorState.run_towards_player, 100f, null);
		maker.prefab_baseEnemy = Enemy<BaseEnemy>("BaseEnemy", AIEnemyBehaviorState.run_towards_player, 100f, enemyShot);
		maker.prefab_rangerEnemy = Enemy<BaseEnemy>("Ranger", AIEnemyBehaviorState.stand_still, 100f, enemyShot);
		maker.prefab_sharpshooterEnemy = Enemy<BaseEnemy>("Sharpshooter", AIEnemyBehaviorState.stand_still, 100f, Shot("SharpShot", "MonsterProjectile", 1000f, 100f));
		maker.prefab_paladinEnemy = Enemy<Enemy_Paladin>("Paladin", AIEnemyBehaviorState.run_towards_player, 200f, enemyShot);
		Box(Part("DamageHead", maker.prefab_paladinEnemy, 0f, 0.8f), 1f, 0.4f, true);
		maker.prefab_harrierEnemy = Enemy<BaseEnemy>("Harrier", AIEnemyBehaviorState.run_left_really_fast, 100f, enemyShot);
		// This is set after Enemy, which gives every enemy a walking speed of 2, so this order is
		// what leaves the harrier at 8. The wizard's 3 shots per attack rely on the same order.
		maker.prefab_harrierEnemy.GetComponent<BaseEnemy>().WalkingSpeedUnitsPerSecond = 8f;
		GameObject note = Moving("Note", "MonsterProjectile", 0.5f, 0.5f, 0f, true);
		MusicProjectile music = note.AddComponent<MusicProjectile>();
		music.MaxLifetime = 4f;
		music.WaveAmplitude = 0.5f;
		music.MoveSpeedTilesPerSecond = 4f;
		maker.prefab_bardEnemy = Enemy<BaseEnemy>("Bard", AIEnemyBehaviorState.stand_still, 100f, note);
		maker.prefab_wizardEnemy = Enemy<BaseEnemy>("Wizard", AIEnemyBehaviorState.run_towards_player, 100f, enemyShot);
		maker.prefab_wizardEnemy.GetComponent<BaseEnemy>().ShotsPerAttack = 3;
		maker.prefab_dragonEnemy = Enemy<Enemy_Dragon>("Dragon", AIEnemyBehaviorState.run_towards_player, 400f, enemyShot);

		maker.prefab_basicDoor = DoorPrefab("BasicDoor", maker.prefab_baseEnemy);
		maker.prefab_ladyDoor = DoorPrefab("LadyDoor", maker.prefab_milady);
		return maker.gameObject;
	}

	static int Layer(string name) {
		return LayerMask.NameToLayer(name);
	}

	static T Art<T>(string name) where T : Object, new() {
		return new T { name = name };
	}

	/// <summary>
	/// Setting parent keeps the part's world position, so localPosition is set afterwards to place
	/// the part relative to its parent.
	/// </summary>
	static GameObject Part(string name, GameObject parent, float x, float y) {
		GameObject part = new GameObject(name);
		part.transform.parent = parent.transform;
		part.transform.localPosition = new Vector3(x, y, 0f);
		return part;
	}

	static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger) {
		BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Solid(string name, string layer, float width, float height, bool trigger = false) {
		GameObject prefab = Engine.NewPrefab(name);
		prefab.layer = Layer(layer);
		prefab.AddComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
		Box(prefab, width, height, trigger);
		return prefab;
	}

	static GameObject Moving(string name, string layer, float width, float height, float gravityScale, bool trigger = false) {
		GameObject prefab = Solid(name, layer, width, height, trigger);
		prefab.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
		return prefab;
	}

	static GameObject Shot(string name, string layer, float speed, float damage) {
		Projectile shot = Moving(name, layer, 0.5f, 0.25f, 0f).AddComponent<Projectile>();
		shot.Speed = speed;
		shot.DamageToDeal = damage;
		shot.MaxLifetime = 2f;
		return shot.gameObject;
	}

	static GameObject Pickup(string name, float health, float ethics) {
		Powerup pickup = Solid(name, "Default", 1f, 1f, true).AddComponent<Powerup>();
		pickup.HealthRestore = health;
		pickup.EthicsRestore = ethics;
		return pickup.gameObject;
	}

	/// <summary>
	/// Builds a character: a 1 by 2 solid box with gravity scale 1, GroundCheck one unit below the
	/// centre at the box's bottom edge, and a speech bubble 1.5 above. The ground mask written
	/// below joins layers 13 and 14, giving 8192 + 16384 = 24576.
	/// </summary>
	static T Mans<T>(string name, string layer, float health, GameObject shot) where T : BaseMans {
		GameObject prefab = Moving(name, layer, 1f, 2f, 1f);
		Part("GroundCheck", prefab, 0f, -1f);
		Part("SpeechBubble", prefab, 0f, 1.5f).AddComponent<TextMesh>();
		T mans = prefab.AddComponent<T>();
		mans.StartingHealth = health;
		mans.projectile_BasicShot = shot;
		mans.prefab_bloodImpact = blood;
		mans.fGroundCheckRadius = 0.2f;
		mans.ProjectileOriginOffset = new Vector2(1f, 0.3f);
		mans.IdleSprite = Art<Sprite>(name);
		mans.CrouchingSprite = Art<Sprite>(name + "Crouching");
		// A serialized field the editor's inspector set.
		typeof(BaseMans).GetField("m_WhatIsGround", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mans, (LayerMask)LayerMask.GetMask("Ground", "DropFloorGround"));
		return mans;
	}

	/// <summary>
	/// Every enemy gets a 2 second attack timer, 0.25 seconds between shots and a walking speed of
	/// 2. Callers change these after it returns.
	/// </summary>
	static GameObject Enemy<T>(string name, AIEnemyBehaviorState ai, float health, GameObject shot) where T : BaseEnemy {
		T enemy = Mans<T>(name, "MonsterCollide", health, shot);
		enemy.DefaultAI = ai;
		enemy.AttackTimer = 2f;
		enemy.TimerBetweenShots = 0.25f;
		enemy.WalkingSpeedUnitsPerSecond = 2f;
		return enemy.gameObject;
	}

	/// <summary>
	/// The renderer starts on a sprite with the same name as closedSprite, and the door spawns two
	/// copies of the given enemy template.
	/// </summary>
	static GameObject DoorPrefab(string name, GameObject enemy) {
		GameObject prefab = Engine.NewPrefab(name);
		prefab.AddComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
		Door door = prefab.AddComponent<Door>();
		door.closedSprite = Art<Sprite>(name);
		door.openSprite = Art<Sprite>(name + "Open");
		door.prefab_enemyToSpawn = enemy;
		door.NumberOfSpawns = 2;
		return prefab;
	}
}
