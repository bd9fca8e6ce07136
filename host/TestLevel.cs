/*
 * Builds the level's scene in code, object by object, wiring each script's fields to made objects,
 * named placeholder art and sound, and off-scene prefabs. Start fixes the screen size, registers
 * Build under "TestLevel" and loads it, so every later load of that name, by Engine.Load or by
 * LoadLevel, builds the same scene again on an emptied scene list. Water keeps the last build's
 * material for readers outside the scene.
 */
using UnityEngine;

// Does the scene's part: makes the level's objects and sets the scripts' fields.
public static class TestLevel {

	public static Material Water;

	// Registers the level, so that LoadLevel rebuilds it, and builds it.
	public static void Start () {
		// Program.Tap and Camera.ScreenPointToRay both scale by this size, so it must be set
		// before any tap or ray.
		Screen.width = 800;
		Screen.height = 600;
		// Kept as a delegate so that a LoadLevel("TestLevel") during a frame calls Build again
		// when Engine.Frame applies it at that frame's end.
		Engine.levels["TestLevel"] = Build;
		Engine.Load("TestLevel");
	}

	static GameObject Make (string name, float x, float y, float z) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Placeholders carry only a name, which is what GUI records and what the stub sounds print.
	/// </summary>
	static Texture2D Art (string name) { return new Texture2D { name = name }; }
	static AudioClip Sound (string name) { return new AudioClip { name = name }; }

	static MenuPublicBehavior Cannon (string name, float left, float x) {
		// One object is the start point, effect point and animated object; its Animation lets Play
		// print "CannonLeft: animation ..." lines that tests count.
		GameObject point = Make(name, x, -3, 10);
		point.AddComponent<Animation>();
		return new MenuPublicBehavior { pos = new Vector2(left, 80), Size = new Vector2(15, 15), ButtonTexture = Art(name),
			StartPoint = point, StartEffectPoint = point, bulletImpulse = 12, Scater = 0.2f, EffectToPlay = Engine.Prefab("SnowEffect"),
			AnimatedObject = point, Sound = Sound("CannonSound") };
	}

	static void Build () {
		GameObject camera = Make("Camera", 0, 0, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		rollScript roll = camera.AddComponent<rollScript>();
		roll.VibrationTexture = Art("Vibration");
		roll.VibroSound = Sound("VibroSound");
		roll.BlowTexture = Art("Blow");
		roll.Position = new Vector2(2, 40);
		roll.Size = new Vector2(10, 10);
		roll.FrozenMinTime = 30;
		roll.FrozenMaxTime = 20;
		roll.FrozenParticle = Engine.Prefab("Frost");
		roll.FrozenPos = Make("FrozenPos", 0, 0, 1);
		roll.BlowParticleEffect = Engine.Prefab("BlowEffect");
		roll.BlowStartPoint = Make("BlowStartPoint", 0, -1, 1);

		GameObject tank = Make("RingGenerator", 0, 0, 10);
		tank.AddComponent<AudioSource>();
		RingGenerator rings = tank.AddComponent<RingGenerator>();
		rings.StartPt = Make("StartPt", 0, 0, 10);
		rings.Impuls = 5;
		// Each ring prefab gets a rigidbody, which Physics.Step needs to move it, and a sphere
		// collider, which it needs to test against triggers; Instantiate copies both. Drag 1
		// scales velocity by 1 - 1*0.02 = 0.98 each frame.
		rings.RingPrefab = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			GameObject ring = Engine.Prefab("Ring" + (i + 1));
			ring.AddComponent<Rigidbody>().drag = 1;
			ring.AddComponent<SphereCollider>();
			rings.RingPrefab[i] = ring;
		}
		rings.Scatter = 1;
		rings.RingsCount = 3;
		rings.GameFieldSize = 8;
		rings.LabelDistans = new Vector2(6, 0);
		rings.RSize = new Vector2(5, 5);
		rings.Rpos = new Vector2(2, 2);
		rings.NegativTexture = Art("RingEmpty");
		rings.PositiveTexture = Art("RingFull");
		rings.TimerPos = new Vector2(50, 10);
		rings.TimerFonLabel = Art("TimerBack");
		rings.MenuPublic.Add(Cannon("CannonLeft", 2, -3));
		rings.MenuPublic.Add(Cannon("CannonRight", 83, 3));
		rings.FontPercentSize = 5;
		rings.StartBlizzardSound = Sound("Blizzard");
		rings.FinalColliders = new[] { Make("Wall", 0, -5, 10), Make("Lid", 0, 5, 10) };
		rings.FinalFrozenEffect = Engine.Prefab("FreezeEffect");
		rings.FrozenEffectPosition = Make("FreezePoint", 0, 0, 10);
		rings.ReplayIcon = Art("Replay");
		rings.IconSize = 10;
		rings.NextIcon = Art("Next");
		rings.NextLabel = Art("NextLabel");
		rings.VictorySound = Sound("Victory");
		rings.NextButtonPosition = new Vector2(50, 75);
		rings.NextButtonSize = 10;
		rings.RateLabel = Art("RateLabel");
		rings.RateYesTexture = Art("Yes");
		rings.RateNoTexture = Art("No");

		GameObject exit = Make("Exit", 0, 4, 10);
		// A ring's default sphere of radius 0.5 touches this trigger when the centres are under
		// 0.5 + 1.5 = 2 apart.
		SphereCollider mouth = exit.AddComponent<SphereCollider>();
		mouth.isTrigger = true;
		mouth.radius = 1.5f;
		ExitScript exitScript = exit.AddComponent<ExitScript>();
		exitScript.MaxEntryTime = 1;
		exitScript.ExitPoint = exit;
		exitScript.MaxDistans = 2.5f;
		exitScript.ExitEffect = Engine.Prefab("ExitEffect");

		Wizard wizard = new GameObject("Wizard").AddComponent<Wizard>();
		wizard.Size = new Vector2(5, 5);
		wizard.pos = new Vector2(90, 2);
		wizard.Distans = new Vector2(6, 0);
		wizard.WizzardIcon = Art("Wizard");
		wizard.NoWizzardIcon = Art("NoWizard");
		wizard.DestroyEffect = Engine.Prefab("DestroyEffect");
		// Bit 8 matches the obstacle's layer 8 below, so a Physics.Raycast given this value skips
		// every sphere on any other layer.
		wizard.mask = new LayerMask { value = 1 << 8 };
		GameObject obstacle = Make("Obstacle", 0, 0, 5);
		obstacle.layer = 8;
		obstacle.AddComponent<SphereCollider>();

		liveBubbles bubbles = new GameObject("Bubbles").AddComponent<liveBubbles>();
		bubbles.BubblesPoints = new[] { Make("BubblePoint1", -2, -4, 10), Make("BubblePoint2", 2, -4, 10) };
		bubbles.BubblesPointsCount = 2;
		bubbles.Rand = 2;
		bubbles.BubblesPlayEffect = Engine.Prefab("Bubble").AddComponent<ParticleSystem>();
		bubbles.MinTime = 1;

		GameObject fish = Make("Fish", 0, -2, 12);
		fish.AddComponent<Animation>();
		PlayAnimation swim = fish.AddComponent<PlayAnimation>();
		swim.ChancePercent = 50;
		swim.TimeWait = 2;

		GameObject sun = Make("Sun", 0, 10, 0);
		// Euler turns 50 degrees about x, then -30 about y; the test compares this forward,
		// negated, with lpSunVector.
		sun.transform.rotation = Quaternion.Euler(50, -30, 0);
		MaterialLightDirection light = new GameObject("Water").AddComponent<MaterialLightDirection>();
		light.TargetMatirial = Water = new Material { name = "Water" };
		light.SunDirectionTransform = sun.transform;
	}
}
