// The host's scenes, in build order: each holds the objects and fields that the game's code reads,
// with blank placeholders for the art. The level scenes share one board (see README for its layout).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Builds every scene in code on demand. Player.Start stores Names in Engine.scenes and hands Build
/// to Engine.sceneBuilder, so each load calls Build with the scene's name. The public fields below
/// are the board's fixed places in world units; Board, Level and Trixball place objects at them
/// with z 0.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The launcher's corner, the target's centre and the gravity switch; Target here is this
	/// field, so Level reads Target.x and Target.y from it.
	/// </summary>
	public static readonly Vector2 Launcher = new Vector2(-7, -3.5f), Target = new Vector2(7.5f, 0.1f), Switch = new Vector2(-7.5f, 4);
	/// <summary>
	/// Eight nails, four in a lower row near y -1 and four in an upper row at y 2.5; Board makes
	/// one Nail for each.
	/// </summary>
	public static readonly Vector2[] Nails = {
		new Vector2(-3, -1), new Vector2(-1, -1), new Vector2(5, -1.5f), new Vector2(7, -1.5f),
		new Vector2(-5, 2.5f), new Vector2(-1, 2.5f), new Vector2(1, 2.5f), new Vector2(3, 2.5f)
	};
	/// <summary>
	/// Level names these Gem 1 and Gem 2 from the index plus one.
	/// </summary>
	public static readonly Vector2[] Gems = { new Vector2(6.5f, -0.3f), new Vector2(3.5f, 3f) };
	public static readonly Vector2[] Wormholes = { new Vector2(-2, -3.5f), new Vector2(1, 4.2f) };
	/// <summary>
	/// Only the Trixball scene uses these, one ring spawner at each.
	/// </summary>
	public static readonly Vector2[] Spawners = { new Vector2(-3, -0.3f), new Vector2(0.8f, 0.55f), new Vector2(4, -0.15f), new Vector2(7, -2.1f) };

	/// <summary>
	/// Build order by index: Intro 0, LevelSelect 1, Basic 0 to 29 at 2 to 31, Gravity 0 to 29 at
	/// 32 to 61, Trixball 0 at 62; 63 names in all. Player.Start opens index 0, Intro, when no
	/// scene is given.
	/// </summary>
	public static List<string> Names()
	{
		List<string> names = new List<string> { "Intro", "LevelSelect" };
		// Range(0, 30) yields 0 to 29, so the highest level name is "Basic 29".
		names.AddRange(Enumerable.Range(0, 30).Select(i => "Basic " + i));
		names.AddRange(Enumerable.Range(0, 30).Select(i => "Gravity " + i));
		names.Add("Trixball 0");
		return names;
	}

	/// <summary>
	/// LevelSelect gets no objects here. Every other name goes to Board, including a name that is
	/// not in Names, which then gets a plain level board.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == "Intro")
			Intro();
		else if (scene != "LevelSelect")
			Board(scene);
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent; with no
	/// parent they are world coordinates. For example, Obj("Spawn Point", launcher, 0.5f, 0.5f)
	/// ends at world (-6.5, -3).
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0)
	{
		GameObject g = new GameObject(name) { tag = tag, layer = layer };
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	/// <summary>
	/// Returns its argument so that making, deactivating and storing an object fit in one
	/// expression.
	/// </summary>
	static GameObject Inactive(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Returns the same object after Engine.MakePrefab, so a prefab can be stored in a field as it
	/// is made.
	/// </summary>
	static GameObject Prefab(GameObject g)
	{
		Engine.MakePrefab(g);
		return g;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, Transform parent, string sprite)
	{
		UISprite s = Obj(name, parent).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }

	/// <summary>
	/// Every object made through With also has an AudioSource, even when sound is null. Player.Show
	/// relies on this when it reads game.audio and m.audio.
	/// </summary>
	static T With<T>(GameObject g, AudioClip sound = null) where T : Component
	{
		g.AddComponent<AudioSource>().clip = sound;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Returns the collider typed, so callers can set a radius on it in the same line. The default
	/// trigger value of false makes a solid collider.
	/// </summary>
	static T Solid<T>(GameObject g, bool trigger = false) where T : Collider2D
	{
		T c = g.AddComponent<T>();
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// A 3D box that is 0.4 deep and centred at z. For example, the board's box spans z 0 to 0.4
	/// and the switch's spans z -0.3 to 0.1.
	/// </summary>
	static void Box(GameObject g, float width, float height, float z)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(width, height, 0.4f);
		b.center = new Vector3(0, 0, z);
	}

	/// <summary>
	/// In Intro the Game is a live object with StatsAndAchievements and starts at Basic level 0. In
	/// a board scene, Board passes it to Prefab and stores it as gamePrefab.
	/// </summary>
	static GameObject Game(bool inIntro)
	{
		GameObject g = Obj("Game");
		Game game = With<Game>(g);
		if (inIntro) {
			g.AddComponent<StatsAndAchievements>();
			game.currentChapter = "Basic";
			game.currentLevel = 0;
		}
		game.escapeMenu = Label("Escape Menu", g.transform, "Resume | Quit").gameObject;
		game.introMusic = Clip("Intro Music", 4);
		game.themeMusic = Clip("Theme Music", 120);
		game.trixballMusic = Clip("Trixball Music", 90);
		return g;
	}

	/// <summary>
	/// The Play and social buttons start inactive, and so does the Hippo popup.
	/// </summary>
	static void Intro()
	{
		Obj("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -5);
		Game(true);
		IntroLevel intro = Obj("Intro").AddComponent<IntroLevel>();
		intro.playButton = Inactive(Label("Play Button", intro.transform, "Play").gameObject);
		intro.socialMediaButtons = Inactive(Label("Social Buttons", intro.transform, "Facebook | Twitter | Hippo").gameObject);
		intro.topCurtain = Sprite("Curtain", intro.transform, "curtain");
		// 800 rather than the widget default of 100.
		intro.topCurtain.height = 800;
		SocialMediaUIController social = Obj("Social Media").AddComponent<SocialMediaUIController>();
		social.HippoPopup = Inactive(Obj("Hippo Popup", social.transform));
		social.HippoPopup.AddComponent<UITexture>();
	}

	/// <summary>
	/// Builds the parts shared by every board scene: cameras, GameManager, UI, board, launcher,
	/// nails and floor. It then adds either the Trixball parts or a level's target, gems and walls.
	/// </summary>
	static void Board(string scene)
	{
		// Only this exact name counts as Trixball; "Trixball 1" would get a level board.
		bool trixball = scene == "Trixball 0";
		Obj("Main Camera", null, 0, 0, "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -5);
		// The UI camera sits at x 100 and is left untagged. That way Camera.main, which
		// Player.Mouse uses to turn board points into screen points, finds the MainCamera-tagged
		// board camera.
		Camera uiCamera = Obj("UI Camera", null, 100, 0).AddComponent<Camera>();
		uiCamera.orthographicSize = 1;
		Obj("EventSystem").AddComponent<EventSystem>();

		GameManager gm = With<GameManager>(Obj("GameManager"));
		gm.gameMode = trixball ? GameMode.Trixball : GameMode.Levels;
		gm.gamePrefab = Prefab(Game(false));
		gm.uiCamera = uiCamera;
		// One band prefab for each ElasticType, told apart by material colour.
		gm.elasticBandGameObject = Band("Elastic Band", ElasticType.Regular, new Color(0.8f, 0.2f, 0.2f));
		gm.metalBeamGameObject = Band("Steel Beam", ElasticType.MetalBeam, new Color(0.6f, 0.6f, 0.6f));
		gm.superbounceGameObject = Band("Super Bounce", ElasticType.Superbounce, new Color(0.2f, 0.8f, 0.2f));
		gm.harp = Clip("Harp");
		gm.yahoo = Clip("Yahoo");
		gm.bell = Clip("Bell");
		gm.tutorials = Obj("Tutorials", gm.transform).transform;
		// This tip shows at level start because its reveal is empty. When "Fire" is sent, its
		// child Fire Tip, whose reveal is "Fire", is revealed. The next line finds "Basic 0" by
		// name, so it must come after this one.
		Tutorial(gm.tutorials, "Basic 0", "Drag from one nail to another to place a band.", "ElasticDone", "", "Fire");
		Tutorial(gm.tutorials.Find("Basic 0"), "Fire Tip", "Click the launcher to fire a marble.", "BallLaunch", "Fire", "");
		Tutorial(gm.tutorials, "Basic 5", "Choose the steel beam.", "ChooseSteel", "", "");
		Tutorial(gm.tutorials, "Gravity 0", "Click the switch to flip gravity.", "GravitySwitch", "", "");

		Transform ui = Obj("UI").transform;
		gm.levelsBottomBar = Obj("Levels Bar", ui);
		gm.trixballBottomBar = Obj("Trixball Bar", ui);
		gm.levelName = Label("Level", gm.levelsBottomBar.transform);
		Transform tools = Obj("Tools", ui).transform;
		gm.toolHighlight = Sprite("Highlight", tools, "highlight");
		// Three slots in a row at y -300, 100 apart from x -200 to 0, each with its label returned
		// through out.
		gm.elasticButton = Slot(tools, "Elastic", -200, out gm.elasticLabel);
		gm.steelButton = Slot(tools, "Steel", -100, out gm.steelLabel);
		gm.superbounceButton = Slot(tools, "SuperBounce", 0, out gm.superbounceLabel);
		gm.warningPromptBG = Obj("Warning BG", ui);
		gm.warningPrompt = Label("Warning", gm.warningPromptBG.transform);
		gm.launchTimerCircle = Sprite("Recharge", ui, "circle");
		// The recharge timer is the circle sprite's own transform.
		gm.launchTimer = gm.launchTimerCircle.transform;
		gm.muteToggle = Obj("Mute", ui).AddComponent<UIToggle>();
		// The win screen starts inactive, and so do its target, gem and perfect-shot sprites, so
		// each can be shown on its own.
		gm.winScreen = Inactive(Obj("Win Screen", ui));
		gm.winScreen.AddComponent<UISprite>().spriteName = "win screen";
		gm.winScreen.AddComponent<AudioSource>().clip = Clip("Yahoo");
		gm.winLabel = Label("Win", gm.winScreen.transform);
		gm.targetSprite = Inactive(Sprite("Target Won", gm.winScreen.transform, "target").gameObject);
		gm.gem1Sprite = Inactive(Sprite("Gem 1 Won", gm.winScreen.transform, "gem").gameObject);
		gm.gem2Sprite = Inactive(Sprite("Gem 2 Won", gm.winScreen.transform, "gem").gameObject);
		gm.trixSprite = Inactive(Sprite("Perfect Shot", gm.winScreen.transform, "trix").gameObject);

		// The board is tagged BG, with an 18 by 10 box centred at z 0.2.
		GameObject board = Obj("Board", null, 0, 0, "BG");
		Box(board, 18, 10, 0.2f);
		GameBoard gameBoard = board.AddComponent<GameBoard>();
		gameBoard.boardBGRenderer = board.AddComponent<Renderer>();
		gameBoard.BGtextures = new[] { new Texture { name = "Basic Background" }, new Texture { name = "Gravity Background" } };

		Shooter shooter = With<Shooter>(Obj("Launcher", null, Launcher.x, Launcher.y, "Shooter"));
		Box(shooter.gameObject, 1, 1, 0);
		shooter.ballSpawnPoint = Obj("Spawn Point", shooter.transform, 0.5f, 0.5f).transform;
		shooter.shadow = Obj("Shadow", shooter.transform).transform;
		shooter.shoot = Clip("Shoot");
		shooter.getHit = Clip("Launcher Hit");
		// The launcher holds the marble prefab and fires copies of it.
		shooter.ball = Marble();
		shooter.lastShotTrailPrefab = Prefab(Obj("Last Shot Trail"));
		shooter.lastShotTrailPrefab.AddComponent<LastShotTrail>();

		// Each nail has a 3D box for the mouse and a child 2D circle of radius 0.15, also tagged
		// Nail, which is a solid collider and not a trigger.
		foreach (Vector2 p in Nails) {
			Nail nail = With<Nail>(Obj("Nail", null, p.x, p.y, "Nail"), Clip("Nail Hit"));
			Box(nail.gameObject, 0.5f, 0.5f, 0);
			nail.glow = Obj("Glow", nail.transform);
			Solid<CircleCollider2D>(Obj("Collider", nail.transform, 0, 0, "Nail")).radius = 0.15f;
		}
		// Scaled to 60 by 0.5 at y -5.5, below the board's lower edge at y -5.
		GameObject floor = Obj("Floor", null, 0, -5.5f);
		floor.transform.localScale = new Vector3(60, 0.5f, 1);
		With<DestroyTrigger>(floor, Clip("Floor Hit"));
		Solid<BoxCollider2D>(floor);

		if (trixball)
			Trixball(gm);
		else
			Level(scene);
	}

	/// <summary>
	/// Returns the button and hands back the slot's label through label.
	/// </summary>
	static UIButton Slot(Transform tools, string name, float x, out UILabel label)
	{
		Transform slot = Obj(name + " Slot", tools, x, -300).transform;
		label = Label(name, slot);
		return Obj(name + " Button", slot).AddComponent<UIButton>();
	}

	static void Tutorial(Transform parent, string name, string tip, string hide, string reveal, string next)
	{
		TutorialObject t = Obj(name, parent).AddComponent<TutorialObject>();
		t.tipText = t.gameObject.AddComponent<UILabel>();
		t.tipText.text = tip;
		// A tip with no reveal message is shown at level start; any other tip waits for its
		// message.
		t.showOnLevelStart = reveal == "";
		t.hideFunction = hide;
		t.revealFunction = reveal;
		t.sendRevealMessage = next;
	}

	/// <summary>
	/// The marble is made at the origin tagged Ball, with eight face sprites and a solid circle of
	/// radius 0.25. It becomes a prefab only after all its children are attached.
	/// </summary>
	static GameObject Marble()
	{
		Marble m = With<Marble>(Obj("Marble", null, 0, 0, "Ball"));
		m.gameObject.AddComponent<SpriteRenderer>();
		m.gameObject.AddComponent<Rigidbody2D>();
		Solid<CircleCollider2D>(m.gameObject).radius = 0.25f;
		m.faces = Enumerable.Range(0, 8).Select(i => new Sprite { name = "Face " + i }).ToArray();
		m.marbleRollSteel = Clip("Steel Roll", 2);
		m.soundEffectOneShot = Prefab(Obj("Target Sound"));
		m.soundEffectOneShot.AddComponent<AudioSource>().clip = Clip("Target Hit");
		m.trixPoof = Prefab(Obj("Poof"));
		m.trixPoof.AddComponent<AudioSource>().clip = Clip("Poof");
		m.trail = Obj("Trail", m.transform);
		// The second trail and the flames start inactive; the first trail starts active.
		m.trail2 = Inactive(Obj("Trail 2", m.transform));
		m.flameParticleSystem = Inactive(Obj("Flames", m.transform));
		m.flameParticleSystem.AddComponent<ParticleSystem>();
		return Prefab(m.gameObject);
	}

	/// <summary>A band reaches from its root along its z axis; its collider child is turned so that the
	/// colliders' x axis runs back along the band.</summary>
	static GameObject Band(string name, ElasticType type, Color color)
	{
		ElasticBand band = With<ElasticBand>(Obj(name));
		band.elasticType = type;
		band.stretchSound = Clip("Stretch");
		band.bounceSound = Clip("Bounce");
		band.firstBone = Obj("First Bone", band.transform).transform;
		band.secondBone = Obj("Second Bone", band.transform).transform;
		band.elasticMesh = Obj("Mesh", band.transform).AddComponent<Renderer>();
		band.elasticMesh.sharedMaterial = new Material { name = name, color = color };
		GameObject collider = Obj("Collider", band.transform, 0, 0, "Band");
		// LookRotation(down, right) sends the child's local z to the parent's -y and its local y
		// to +x, so its local x points to the parent's -z.
		collider.transform.localRotation = Quaternion.LookRotation(Vector3.down, Vector3.right);
		// Both colliders sit on the same turned child: the edge is solid and the polygon is a
		// trigger.
		band.coll = Solid<EdgeCollider2D>(collider);
		band.trigger = Solid<PolygonCollider2D>(collider, true);
		return Prefab(band.gameObject);
	}

	/// <summary>
	/// Walls use tag Wall and layer 9, and their width and height are the object's scale. The Wall
	/// is returned so that callers can add movement to it.
	/// </summary>
	static Wall Wall(string name, WallType type, float x, float y, float width, float height)
	{
		Wall wall = With<Wall>(Obj(name, null, x, y, "Wall", 9), Clip("Wall Hit"));
		wall.transform.localScale = new Vector3(width, height, 1);
		wall.wallType = type;
		wall.wallMesh = Obj("Mesh", wall.transform);
		wall.wallMesh.AddComponent<Renderer>();
		Solid<BoxCollider2D>(wall.gameObject);
		return wall;
	}

	static void Level(string scene)
	{
		// The target is a solid circle of radius 0.4, while each gem is a trigger of radius 0.3.
		Target target = With<Target>(Obj("Target", null, Target.x, Target.y, "Target"), Clip("Target Hit"));
		Solid<CircleCollider2D>(target.gameObject).radius = 0.4f;
		target.particleSys = Inactive(Obj("Target Particles", target.transform));
		target.targetArt = Obj("Target Art", target.transform).AddComponent<Renderer>();
		for (int i = 0; i < Gems.Length; i++) {
			Diamond gem = With<Diamond>(Obj("Gem " + (i + 1), null, Gems[i].x, Gems[i].y, "Diamond"));
			Solid<CircleCollider2D>(gem.gameObject, true).radius = 0.3f;
			gem.particles = Inactive(Obj("Gem Particles", gem.transform));
			gem.particles.AddComponent<ParticleSystem>();
			gem.gem1 = Clip("Gem 1");
			gem.gem2 = Clip("Gem 2");
			gem.gemSprite = gem.gameObject.AddComponent<SpriteRenderer>();
		}
		Wall("Steel Wall", WallType.Steel, 0, 2.5f, 0.3f, 1.5f);
		Wall("Superbounce Wall", WallType.Superbounce, -6, 3.5f, 2, 0.3f);
		Wall("Ghost Wall", WallType.Ghost, 7.5f, -2.5f, 0.3f, 1.5f);
		// The first waypoint is the wall's own start, (3, 4.2), so it moves 2 units right and
		// back.
		MovingObject moving = Wall("Moving Wall", WallType.Steel, 3, 4.2f, 1.5f, 0.3f).gameObject.AddComponent<MovingObject>();
		moving.wayPoints = new[] { new Vector2(3, 4.2f), new Vector2(5, 4.2f) };
		moving.easeType = iTween.EaseType.linear;
		Wall("Rotating Wall", WallType.Steel, -3, 4, 1.5f, 0.3f).gameObject.AddComponent<RotatingObject>().rotationSpeed = 90;
		// Two trigger circles with no radius set, one Wormhole at each.
		foreach (Vector2 p in Wormholes)
			Solid<CircleCollider2D>(Obj("Wormhole", null, p.x, p.y, "Wormhole"), true).gameObject.AddComponent<Wormhole>();

		// Gravity scenes add a 4 by 4 trigger zone at the origin on layer 12, and a switch that
		// lists that zone in gb. Both the zone's gravity and the switch's initial state point
		// down.
		if (scene.StartsWith("Gravity")) {
			GravityBounds zone = Obj("Gravity Zone", null, 0, 0, "Gravity Trigger", 12).AddComponent<GravityBounds>();
			zone.transform.localScale = new Vector3(4, 4, 1);
			zone.boxCollider = Solid<BoxCollider2D>(zone.gameObject, true);
			zone.gravity = new Vector2(0, -9.81f);
			Box(zone.gameObject, 1, 1, 0.1f);
			GravitySwitch sw = With<GravitySwitch>(Obj("Gravity Switch", null, Switch.x, Switch.y));
			Box(sw.gameObject, 0.8f, 0.8f, -0.1f);
			sw.initialGravityDown = true;
			sw.switchSprite = sw.gameObject.AddComponent<SpriteRenderer>();
			sw.gravityDown = new Sprite { name = "Gravity Down" };
			sw.gravityUp = new Sprite { name = "Gravity Up" };
			// The arrows are children of the zone, not of the switch.
			sw.gravityDownArrows = Obj("Down Arrows", zone.transform);
			sw.gravityUpArrows = Obj("Up Arrows", zone.transform);
			sw.gb = new[] { zone };
			sw.gravitySoundUp = Clip("Gravity Up");
			sw.gravitySoundDown = Clip("Gravity Down");
		}
	}

	/// <summary>
	/// Trixball replaces Level, so this scene has no target, gems, walls or wormholes.
	/// </summary>
	static void Trixball(GameManager gm)
	{
		TrixballManager tm = With<TrixballManager>(Obj("TrixballManager"));
		Transform bar = gm.trixballBottomBar.transform;
		tm.trixballScoreLabel = Label("Trixball Score", bar, "Score");
		tm.personalBestLabel = Label("Personal Best", bar);
		tm.newScoreForRound = Label("Shot Score", bar);
		tm.newScoreAllTime = Label("Total Score", bar);
		tm.newScoreAllTime.gameObject.AddComponent<AudioSource>().clip = Clip("Tick", 0.05f);
		tm.newMultiplier = Label("Multiplier", bar);
		tm.centerLights = Enumerable.Range(0, 4).Select(i => Sprite("Light " + i, bar, "Light Bulb Off")).ToArray();
		tm.ringCollect = Clip("Ring");
		// The add ring gives add 5 and mult 1; the multiply ring gives add 0 and mult 2.
		tm.addPointObj = Ring("Add Ring", 5, 1);
		tm.multPointObj = Ring("Multiply Ring", 0, 2);

		// The end screen starts inactive with its submit question active and its play-again
		// question inactive; the leave and reset screens also start inactive.
		tm.trixballEndScreen = Inactive(Obj("End Screen", bar));
		tm.trixballEndScreen.AddComponent<AudioSource>().clip = Clip("Record");
		tm.yourScoreTitle = Label("Score Title", tm.trixballEndScreen.transform);
		tm.endScreenTotalScore = Label("End Total", tm.trixballEndScreen.transform);
		tm.steamStoreSubmissionQuestion = Label("Submit Question", tm.trixballEndScreen.transform, "Send your score to the leaderboard?").gameObject;
		tm.playTrixballAgainQuestion = Inactive(Label("Play Again Question", tm.trixballEndScreen.transform, "Play again?").gameObject);
		tm.trixballLeaveScreen = Inactive(Label("Leave Screen", bar, "Leave Trixball?").gameObject);
		tm.trixballResetScreen = Inactive(Label("Reset Screen", bar, "Reset Trixball?").gameObject);

		foreach (Vector2 p in Spawners)
			Obj("Ring Spawner", null, p.x, p.y).AddComponent<TrixballPointSpawner>();
		// Point triggers worth 10 at (8.2, -3.2), 20 at (2, 3) and 5 at (-4, 3.5).
		PointTrigger(10, 8.2f, -3.2f);
		PointTrigger(20, 2, 3);
		PointTrigger(5, -4, 3.5f);

		TrixballIndicatorShaft shaft = Obj("Indicator Shaft", null, -8.5f, -2).AddComponent<TrixballIndicatorShaft>();
		shaft.indicatorTrixPrefab = Prefab(Obj("Indicator Trix"));
	}

	/// <summary>
	/// The ring and its glow are separate prefabs; the ring is made at the origin and tagged
	/// TrixballPointTarget.
	/// </summary>
	static GameObject Ring(string name, int add, int mult)
	{
		TrixballPointGiver ring = Obj(name, null, 0, 0, "TrixballPointTarget").AddComponent<TrixballPointGiver>();
		Solid<CircleCollider2D>(ring.gameObject, true).radius = 0.5f;
		ring.addValue = add;
		ring.multValue = mult;
		ring.ring = Obj("Ring", ring.transform).transform;
		ring.textMesh = ring.gameObject.AddComponent<TextMesh>();
		ring.sfx = Clip("Ring");
		ring.ringGlow = Prefab(Obj("Ring Glow"));
		return Prefab(ring.gameObject);
	}

	/// <summary>
	/// The point's audio and text are on the parent object, while its trigger box is a child tagged
	/// TrixballPoint.
	/// </summary>
	static void PointTrigger(int value, float x, float y)
	{
		TrixballPointTrigger point = With<TrixballPointTrigger>(Obj("Point " + value, null, x, y), Clip("Point"));
		point.pointValue = value;
		point.textMesh = point.gameObject.AddComponent<TextMesh>();
		point.bg = point.gameObject.AddComponent<SpriteRenderer>();
		Solid<BoxCollider2D>(Obj("Zone", point.transform, 0, 0, "TrixballPoint"), true);
	}
}
