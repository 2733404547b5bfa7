// The Game scene as the Unity editor would hold it, built in code from the game's scripts. Art and
// sound are blank placeholders. Layers: 0 default, 8 walls, 9 platforms, 10 player feet,
// 11 creatures, 13 pickups.
using UnityEngine;
using UnityEngine.UI;
using ConsoleControllerInput;

/// <summary>
/// The objects are built in code; every position is in world units, with heights measured from
/// GroundTop.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Top of the ground: its box is 20 high and centred at y 0, so it spans -10 to 10.
	/// </summary>
	const float GroundTop = 10f;

	/// <summary>
	/// Blood, death effect, gib and meat prefabs are made once and handed to every creature, bird
	/// and projectile that needs them. The ground platform from BuildEnvironment is passed on to
	/// the spawn points.
	/// </summary>
	public static void Build ()
	{
		GameObject blood = Engine.Prefab (new GameObject ("Blood"));
		blood.AddComponent<SpriteRenderer> ();
		GameObject deathFX = Engine.Prefab (new GameObject ("DeathFX"));
		deathFX.AddComponent<SpriteRenderer> ();
		deathFX.AddComponent<MatOff> ();
		GameObject gib = Pickup ("Gib", 4f);
		// Pickup tags it Resource. Untagged keeps PlayerController from filing it as a resource,
		// since it has no Resource component.
		gib.tag = "Untagged";
		GameObject meat = ResourcePrefab ("Meat", ResourceType.meat);

		BuildGame (blood);
		BuildDayCycle ();
		GameObject groundPlatform = BuildEnvironment ();
		BuildSpawns (groundPlatform, blood, deathFX, gib, meat);
		BuildBirds (blood, deathFX, gib, meat);
		BuildResources ();
	}

	/// <summary>
	/// With a parent the position is local to it; without one it is the world position.
	/// </summary>
	static GameObject Obj (string name, GameObject parent, float x, float y)
	{
		GameObject obj = new GameObject (name);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		obj.transform.localPosition = new Vector3 (x, y);
		return obj;
	}

	static BoxCollider2D Box (GameObject obj, float width, float height, bool trigger)
	{
		BoxCollider2D box = obj.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = trigger;
		return box;
	}

	static Text Label (string name, GameObject parent, string text)
	{
		Text label = Obj (name, parent, 0f, 0f).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Blank frames in the counts PlayerSprite receives: 22 per weapon sheet, 16 for carrying and 8
	/// for death.
	/// </summary>
	static Sprite[] Sheet (int frames)
	{
		Sprite[] sheet = new Sprite[frames];
		for (int i = 0; i < frames; i++) {
			sheet [i] = new Sprite ();
		}
		return sheet;
	}

	/// <summary>
	/// A solid, dynamic pickup on layer 13 that players find through its Resource tag.
	/// </summary>
	static GameObject Pickup (string name, float size)
	{
		GameObject pickup = Engine.Prefab (new GameObject (name));
		pickup.tag = "Resource";
		pickup.layer = 13;
		pickup.AddComponent<Rigidbody2D> ();
		Box (pickup, size, size, false);
		pickup.AddComponent<SpriteRenderer> ();
		return pickup;
	}

	static GameObject ResourcePrefab (string name, ResourceType type)
	{
		GameObject resource = Pickup (name, 8f);
		resource.AddComponent<Resource> ().resourceType = type;
		return resource;
	}

	static void BuildGame (GameObject blood)
	{
		GameController game = new GameObject ("GameController").AddComponent<GameController> ();
		game.gameObject.AddComponent<AudioSource> ();
		game.fxStart = new AudioClip ();
		game.playerAnchorObj = Obj ("Players", null, 0f, 0f);

		game.menu = Obj ("Menu", null, 0f, 0f);
		game.Player1StartText = Label ("Player1StartText", game.menu, "Press A");
		game.Player2StartText = Label ("Player2StartText", game.menu, "Press A");
		game.Player3StartText = Label ("Player3StartText", game.menu, "Press A");
		game.Player4StartText = Label ("Player4StartText", game.menu, "Press A");
		game.gameOverObj = Obj ("GameOver", null, 0f, 0f);
		game.gameOverText = Label ("GameOverText", game.gameOverObj, "");
		// Hidden until the game ends.
		game.gameOverObj.SetActive (false);

		// One spear and one arrow prefab are shared by all four players.
		GameObject spear = Projectile ("Spear", ProjectileAttack.Weapon.Spear, new Vector2 (-250f, 150f), blood);
		GameObject arrow = Projectile ("Arrow", ProjectileAttack.Weapon.Bow, new Vector2 (-350f, 80f), blood);
		// Players stand in a row at x -50, -20, 20 and 50.
		game.Player1Obj = Player (ControllerPlayer.Player1, -50f, spear, arrow);
		game.Player2Obj = Player (ControllerPlayer.Player2, -20f, spear, arrow);
		game.Player3Obj = Player (ControllerPlayer.Player3, 20f, spear, arrow);
		game.Player4Obj = Player (ControllerPlayer.Player4, 50f, spear, arrow);
	}

	static GameObject Projectile (string name, ProjectileAttack.Weapon weapon, Vector2 fireForce, GameObject blood)
	{
		GameObject projectile = Engine.Prefab (new GameObject (name));
		projectile.AddComponent<Rigidbody2D> ();
		Box (projectile, 16f, 4f, true);
		projectile.AddComponent<SpriteRenderer> ();
		ProjectileAttack attack = projectile.AddComponent<ProjectileAttack> ();
		attack.blood = blood;
		attack.weapon = weapon;
		attack.enemyTag = "Enemy";
		attack.fireForce = fireForce;
		return projectile;
	}

	/// <summary>
	/// The root's trigger is the player's reach; its feet stand on the platforms.
	/// </summary>
	static GameObject Player (ControllerPlayer pad, float x, GameObject spear, GameObject arrow)
	{
		// Centred at y 22, so the 24-high boxes reach down to the ground top at 10. Move's 14-unit
		// ray from y 22 reaches y 8, inside the ground box.
		GameObject player = Engine.Prefab (Obj (pad.ToString (), null, x, GroundTop + 12f));
		player.tag = "Player";
		player.AddComponent<Rigidbody2D> ();
		// The root box is a trigger, so it only senses reach; the solid body is the feet child on
		// layer 10.
		Box (player, 40f, 24f, true);

		PlayerSprite sprite = player.AddComponent<PlayerSprite> ();
		sprite.rend = player.AddComponent<SpriteRenderer> ();
		sprite.unarmedSprites = Sheet (22);
		sprite.axeSprites = Sheet (22);
		sprite.spearSprites = Sheet (22);
		sprite.bowSprites = Sheet (22);
		sprite.carrySprites = Sheet (16);
		sprite.deathSprites = Sheet (8);

		GameObject feet = Obj ("Feet", player, 0f, 0f);
		feet.layer = 10;
		Box (feet, 12f, 24f, false);
		feet.AddComponent<PlatformIgnore> ();

		// The GUI panel sits 20 units above the player.
		GameObject panel = Obj ("Gui", player, 0f, 20f);
		PlayerGuiController gui = panel.AddComponent<PlayerGuiController> ();
		gui.playerText = Label ("PlayerText", panel, "");
		gui.buttonAObj = Obj ("ButtonA", panel, 0f, 0f);
		gui.buttonBObj = Obj ("ButtonB", panel, 0f, 0f);
		gui.buttonXObj = Obj ("ButtonX", panel, 0f, 0f);
		gui.buttonYObj = Obj ("ButtonY", panel, 0f, 0f);
		gui.HealthBarRoot = Obj ("HealthBarRoot", panel, 0f, 0f);
		gui.HeathBarObj = Obj ("HealthBar", gui.HealthBarRoot, 0f, 0f);
		gui.ReviveBarRoot = Obj ("ReviveBarRoot", panel, 0f, 0f);
		gui.ReviveBarObj = Obj ("ReviveBar", gui.ReviveBarRoot, 0f, 0f);

		PlayerController controller = player.AddComponent<PlayerController> ();
		controller.controllerPlayer = pad;
		controller.playerGui = gui;
		controller.playerSprite = sprite;
		controller.spearProjectile = spear;
		controller.arrowProjectile = arrow;
		return player;
	}

	static void BuildDayCycle ()
	{
		// Backgrounds are added in the order Morning, Day, Evening, Night.
		DayCycle dayCycle = new GameObject ("DayCycle").AddComponent<DayCycle> ();
		dayCycle.dayBgs = new System.Collections.Generic.List<SpriteRenderer> ();
		foreach (string name in new string[] { "Morning", "Day", "Evening", "Night" }) {
			dayCycle.dayBgs.Add (Obj (name, dayCycle.gameObject, 0f, 100f).AddComponent<SpriteRenderer> ());
		}
		// The fire sits at y 20, above the ground top.
		dayCycle.fire = Obj ("Fire", null, 0f, GroundTop + 10f);
		dayCycle.sun = Obj ("Sun", null, 0f, 300f).AddComponent<Light> ();
	}

	/// <summary>
	/// The ground and two level-1 platforms. Each platform is a layer-9 collider that players stand
	/// on, with a solid "Ground" child for the creatures; jump nodes lead up onto the upper ones and
	/// down from them.
	/// </summary>
	static GameObject BuildEnvironment ()
	{
		EnvironmentController environment = new GameObject ("EnvironmentController").AddComponent<EnvironmentController> ();
		// The ground spans x -400 to 400, meeting the walls. Each upper platform is 160 wide and
		// tops out at 75; the left one spans -230 to -70.
		GameObject ground = Platform ("GroundPlatform", 0f, 0f, 800f, 20f);
		GameObject left = Platform ("PlatformLeft", -150f, 70f, 160f, 10f);
		GameObject right = Platform ("PlatformRight", 150f, 70f, 160f, 10f);
		environment.GroundPlatform = new GameObject[] { ground };
		environment.Level1Platforms = new GameObject[] { left, right };
		environment.Level2Platforms = new GameObject[0];
		environment.Level3Platforms = new GameObject[0];

		// Node arguments are position, jump velocity, nextPlatform, then jumpDownFromPlatform.
		// JumpUpLeft stands at x -50 on the ground and jumps (-80, 320) towards the left platform;
		// the right node mirrors it.
		left.GetComponent<Platform> ().JumpUpNodes = new AIPathNode[] { Node ("JumpUpLeft", -50f, GroundTop + 8f, -80f, 320f, left, null) };
		right.GetComponent<Platform> ().JumpUpNodes = new AIPathNode[] { Node ("JumpUpRight", 50f, GroundTop + 8f, 80f, 320f, right, null) };
		// Both sit at y 83, 8 above a platform top, near its inner edge. JumpDownLeft at x -85
		// jumps right at 80, past the edge at -70, back onto the ground.
		ground.GetComponent<Platform> ().JumpDownNodes = new AIPathNode[] {
			Node ("JumpDownLeft", -85f, 83f, 80f, 100f, ground, left),
			Node ("JumpDownRight", 85f, 83f, -80f, 100f, ground, right)
		};

		// Each wall is 200 high and centred at y 100, so it spans 0 to 200, on layer 8.
		GameObject wall = Obj ("WallLeft", null, -400f, 100f);
		wall.tag = "Wall";
		wall.layer = 8;
		Box (wall, 10f, 200f, false);
		wall = Obj ("WallRight", null, 400f, 100f);
		wall.tag = "Wall";
		wall.layer = 8;
		Box (wall, 10f, 200f, false);

		new GameObject ("PassiveNodeController").AddComponent<PassiveNodeController> ();
		// Two passive nodes are on the ground and one is 10 above the left platform's top.
		Obj ("PassiveNode", null, -250f, GroundTop + 8f).tag = "PassiveNode";
		Obj ("PassiveNode", null, 250f, GroundTop + 8f).tag = "PassiveNode";
		Obj ("PassiveNode", null, -150f, 85f).tag = "PassiveNode";

		// A 40-high table box centred 20 above a surface rests on it: ground tables at y 30 and
		// the bow table at 95 on the right platform.
		Table ("AxeTable", WeaponType.Axe, -320f, GroundTop + 20f);
		Table ("SpearTable", WeaponType.Spear, 320f, GroundTop + 20f);
		Table ("BowTable", WeaponType.Bow, 120f, 95f);
		return ground;
	}

	static GameObject Platform (string name, float x, float y, float width, float height)
	{
		// Two same-size boxes: the layer-9 one is what Move's ray mask 1 << 9 finds, and the child
		// stays on layer 0.
		GameObject platform = Obj (name, null, x, y);
		platform.layer = 9;
		Box (platform, width, height, false);
		platform.AddComponent<Platform> ();
		GameObject ground = Obj ("Ground", platform, 0f, 0f);
		ground.tag = "Ground";
		Box (ground, width, height, false);
		return platform;
	}

	static AIPathNode Node (string name, float x, float y, float jumpX, float jumpY, GameObject next, GameObject from)
	{
		AIPathNode node = Obj (name, null, x, y).AddComponent<AIPathNode> ();
		// Every node made here is a Jump node.
		node.type = NodeType.Jump;
		node.jumpVelocity = new Vector3 (jumpX, jumpY, 0f);
		node.nextPlatform = next;
		node.jumpDownFromPlatform = from;
		return node;
	}

	static void Table (string name, WeaponType type, float x, float y)
	{
		// PlayerController's trigger finds the table through this component and its 30 × 40
		// trigger box.
		CraftTableController table = Obj (name, null, x, y).AddComponent<CraftTableController> ();
		Box (table.gameObject, 30f, 40f, true);
		table.gameObject.AddComponent<AudioSource> ();
		table.fxCraft = new AudioClip ();
		table.craftTableType = type;
		table.guiTable = Obj ("TableGui", table.gameObject, 0f, 30f);
		table.levelText = Label ("LevelText", table.guiTable, "");
		table.woodText = Label ("WoodText", table.guiTable, "");
		table.stoneText = Label ("StoneText", table.guiTable, "");
		table.leafText = Label ("LeafText", table.guiTable, "");
		// The table GUI starts inactive.
		table.guiTable.SetActive (false);
	}

	static void BuildSpawns (GameObject groundPlatform, GameObject blood, GameObject deathFX, GameObject gib, GameObject meat)
	{
		SpawnController spawns = new GameObject ("SpawnController").AddComponent<SpawnController> ();
		spawns.spawnParent = Obj ("Creatures", null, 0f, 0f);
		// Creatures appear at x ±380 near the walls and first head for entry nodes at ±330.
		spawns.spawnPoints = new SpawnPointController[] {
			SpawnPoint ("SpawnPointLeft", -380f, -330f, groundPlatform),
			SpawnPoint ("SpawnPointRight", 380f, 330f, groundPlatform)
		};

		// The bite is a trigger that aims at objects tagged Player.
		GameObject bite = Engine.Prefab (new GameObject ("VeloBite"));
		Box (bite, 40f, 24f, true);
		AIMeleeAttack melee = bite.AddComponent<AIMeleeAttack> ();
		melee.dino = AIMeleeAttack.DinoType.Velo;
		melee.blood = blood;
		melee.enemyTag = "Player";

		// Creature arguments are size and meat count: velociraptor 20 × 16 with 2, triceratops 32
		// × 20 with 3, passive creature 16 × 12 with 1.
		AIController velo = Creature ("Velociraptor", AIType.Hunter, 20f, 16f, 2, blood, deathFX, gib, meat);
		velo.attackCol = bite;
		spawns.veloObj = velo.gameObject;

		AIController tri = Creature ("Triceratops", AIType.Tank, 32f, 20f, 3, blood, deathFX, gib, meat);
		// The horn sits 20 left of the body centre, beyond its half-width of 16.
		GameObject horn = Obj ("Horn", tri.gameObject, -20f, 0f);
		Box (horn, 10f, 10f, true);
		horn.AddComponent<AudioSource> ();
		HornMeleeAttack hornAttack = horn.AddComponent<HornMeleeAttack> ();
		hornAttack.fxTriAttack = new AudioClip ();
		hornAttack.blood = blood;
		tri.attackCol = horn;
		// The armour box rides 12 above the body centre.
		GameObject armour = Obj ("Armour", tri.gameObject, 0f, 12f);
		armour.tag = "Armour";
		Box (armour, 24f, 8f, true);
		spawns.triObj = tri.gameObject;

		spawns.passiveCreature = Creature ("PassiveCreature", AIType.Passive, 16f, 12f, 1, blood, deathFX, gib, meat).gameObject;
	}

	static SpawnPointController SpawnPoint (string name, float x, float entryX, GameObject groundPlatform)
	{
		// Spawn points stand at y 22 and their entry nodes at y 18.
		SpawnPointController point = Obj (name, null, x, GroundTop + 12f).AddComponent<SpawnPointController> ();
		point.firstNode = Obj (name + "Entry", null, entryX, GroundTop + 8f);
		point.spawnOnPlatform = groundPlatform;
		return point;
	}

	/// <summary>
	/// The body collider is off while the creature walks in; its narrow feet keep it on the ground.
	/// </summary>
	static AIController Creature (string name, AIType type, float width, float height, int meatCount, GameObject blood, GameObject deathFX, GameObject gib, GameObject meat)
	{
		GameObject creature = Engine.Prefab (new GameObject (name));
		creature.tag = "Enemy";
		creature.layer = 11;
		creature.AddComponent<Rigidbody2D> ();
		Box (creature, width, height, false);
		creature.AddComponent<AudioSource> ();
		creature.AddComponent<SpriteRenderer> ();
		GameObject feet = Obj ("Feet", creature, 0f, 0f);
		feet.layer = 11;
		// The feet are 8 wide but as high as the body.
		Box (feet, 8f, height, false);

		AIController ai = creature.AddComponent<AIController> ();
		ai.aiType = type;
		ai.fxVeloAttack = new AudioClip ();
		ai.animator = creature.AddComponent<Animator> ();
		ai.deathFX = deathFX;
		ai.gibs = new GameObject[] { gib };
		ai.meat = meat;
		// spawnMaxCount takes the meat count.
		ai.spawnMaxCount = meatCount;
		return ai;
	}

	static void BuildBirds (GameObject blood, GameObject deathFX, GameObject gib, GameObject meat)
	{
		// Birds keep the height they spawn at: low ones peck players who jump, high ones those on
		// the platforms.
		float height = GroundTop + 30f;
		BirdSpawnController birds = new GameObject ("BirdSpawnController").AddComponent<BirdSpawnController> ();
		birds.spawnParent = Obj ("Birds", null, 0f, 0f);
		// Left birds spawn at y 40 and right ones at y 90.
		birds.spawnPoints = new Transform[] { Obj ("BirdSpawnLeft", null, -390f, height).transform, Obj ("BirdSpawnRight", null, 390f, 90f).transform };
		birds.birdPaths1 = Route (height, -300f, 300f);
		birds.birdPaths2 = Route (height, -200f, 0f, 200f);
		birds.birdsPaths3 = Route (height, 300f, -100f);

		GameObject bird = Engine.Prefab (new GameObject ("Bird"));
		bird.tag = "Enemy";
		// Zero gravity keeps a bird at its spawn height.
		bird.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		Box (bird, 12f, 12f, true);
		bird.AddComponent<AudioSource> ();
		BirdController controller = bird.AddComponent<BirdController> ();
		controller.deathfx = deathFX;
		controller.fxBird = new AudioClip ();
		controller.animator = bird.AddComponent<Animator> ();
		controller.gibs = new GameObject[] { gib };
		controller.meat = meat;
		controller.blood = blood;
		birds.birds = new GameObject[] { bird };
	}

	static Transform[] Route (float height, params float[] xs)
	{
		// One waypoint per x, in the order given, all at one height.
		Transform[] route = new Transform[xs.Length];
		for (int i = 0; i < xs.Length; i++) {
			route [i] = Obj ("BirdWaypoint", null, xs [i], height).transform;
		}
		return route;
	}

	static void BuildResources ()
	{
		ResourceManager manager = new GameObject ("ResourceManager").AddComponent<ResourceManager> ();
		// Four counts, with displays in the order Meat, Wood, Leaf, Stone.
		manager.resourceCounts = new int[4];
		manager.resourceDisplays = new Text[] {
			Label ("MeatCount", manager.gameObject, ""),
			Label ("WoodCount", manager.gameObject, ""),
			Label ("LeafCount", manager.gameObject, ""),
			Label ("StoneCount", manager.gameObject, "")
		};
		// Four node places sit 20 above the ground top and two sit 20 above the platform tops, at
		// x ±190 within those platforms.
		float[,] places = { { -240f, 30f }, { -110f, 30f }, { 110f, 30f }, { 240f, 30f }, { -190f, 95f }, { 190f, 95f } };
		manager.nodes = new ResourceNode[places.GetLength (0)];
		for (int i = 0; i < manager.nodes.Length; i++) {
			manager.nodes [i] = Obj ("ResourceNode", null, places [i, 0], places [i, 1]).AddComponent<ResourceNode> ();
		}
		// A tree drops wood or leaf at random on each mining; a rock always drops stone.
		manager.spawners = new GameObject[] {
			Spawner ("Tree", ResourcePrefab ("Wood", ResourceType.wood), ResourcePrefab ("Leaf", ResourceType.leaf)),
			Spawner ("Rock", ResourcePrefab ("Stone", ResourceType.stone))
		};
		// Starts empty; ResourceSpawner calls RemoveSpawner when it runs out.
		manager.curSpawners = new System.Collections.Generic.List<GameObject> ();

		// A 40-high trigger centred at y 30, so it rests on the ground.
		Camp camp = Obj ("Camp", null, 0f, GroundTop + 20f).AddComponent<Camp> ();
		Box (camp.gameObject, 60f, 40f, true);
		camp.gameObject.AddComponent<AudioSource> ();
		camp.fxResource = new AudioClip ();
		camp.resourceManager = manager;
	}

	static GameObject Spawner (string name, params GameObject[] resources)
	{
		GameObject spawner = Engine.Prefab (new GameObject (name));
		// The Spawner tag puts it in spawnersInReach, where a fist or axe swing calls
		// MineResource; ResourceSpawner's default of 3 sets how many drops it gives.
		spawner.tag = "Spawner";
		Box (spawner, 24f, 40f, true);
		spawner.AddComponent<ResourceSpawner> ().resources = resources;
		return spawner;
	}
}
