// The level's traps (started when the cart enters their trigger, stopped when it leaves) and
// the level objects that do their part by themselves or when a scene calls them.
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests : GameTest
{
	static T Get<T>(string name) where T : Component
	{
		return Host.Find(name).GetComponent<T>();
	}

	// The level with its round started (the traps run only while the game is not paused).
	void StartRound()
	{
		Start("M1");
		Host.Wait(1);
		Host.Tap("StartRound");
	}

	static void Frames(float seconds)
	{
		Engine.Run(seconds, Host.FrameTime);
	}

	[Fact]
	public void TrapsStartWhenTheCartReachesThemAndStopWhenItLeaves()
	{
		StartRound();
		Host.Wait(2.5f);
		Host.Tap("15");
		Transform cart = Host.Find("MineCart").transform;
		// Each trap's trigger along the track, and where the cart was when the trap first and last ran.
		var traps = new[] { ("BallTrowerTrap", typeof(BallTrowerTrap), 105f, 125f), ("ContainerLifter", typeof(ContainerLifters), 142f, 158f),
			("PoppingEnemy", typeof(EnemyPoppingUpTrap), 160f, 176f), ("RotatingLog", typeof(Glog_RotateNormal), 178f, 186f), ("FireStream", typeof(FireStream), 187f, 197f) };
		float[] first = new float[traps.Length], last = new float[traps.Length];
		for (int i = 0; i < 1000 && cart.position.z < 202; i++)
		{
			Engine.Frame(Host.FrameTime);
			for (int t = 0; t < traps.Length; t++)
				if (((Behaviour)Host.Find(traps[t].Item1).GetComponent(traps[t].Item2)).enabled)
				{
					first[t] = first[t] == 0 ? cart.position.z : first[t];
					last[t] = cart.position.z;
				}
		}
		for (int t = 0; t < traps.Length; t++)
			Assert.True(first[t] > traps[t].Item3 - 2 && last[t] < traps[t].Item4 + 2 && last[t] > first[t],
				traps[t].Item1 + " ran from z " + first[t] + " to " + last[t]);
		Assert.False(Host.Find("RotatingLog").audio.isPlaying, "the log's rumble stops with it");
		Assert.True(cart.position.z >= 202, "the cart reached the end of the track");
		Assert.False(GameMain.playerDead);

		// The ball thrower threw a ball up beside the track, and so did the enemy once up.
		Assert.False(Get<BallTrowerTrap>("BallTrowerTrap").enabled);
		Rigidbody[] balls = Object.FindObjectsOfType(typeof(RollingStones)).Select(b => ((Component)b).rigidbody).ToArray();
		Assert.Equal(2, balls.Length);
		Assert.All(balls, b => Assert.True(!b.isKinematic && b.velocity.y > 0));

		// The switch turned the fence off: no current, no buzz, no sparks.
		Assert.False(Host.Find("ElectricFence").collider.enabled || Host.Find("ElectricFence").audio.isPlaying
			|| Host.Find("FenceSparks").renderer.enabled || Get<AnimateTextureXY2>("FenceSparks").running);

		// What each did while the cart was there stays to be seen.
		Assert.True(Get<ContainerLifters>("ContainerLifter").travelling && Host.Find("ContainerLifter").transform.position.x != 0, "crane moved");
		Assert.Equal(0.6f, Host.Find("PoppingEnemy").transform.localPosition.y);
		Assert.True(Host.Find("RotatingLog").transform.eulerAngles.z > 5, "log turned");
		Assert.True(Host.Find("Flames").particleSystem.enableEmission, "fire burned");
	}

	// The fire stream: each step lasts |pattern[0]|; a positive value burns; the flame's collider
	// follows the flames 0.4 s later; TrapStop ends the cycle.
	[Fact]
	public void FireStreamFollowsItsPatternAndItsColliderLags()
	{
		StartRound();
		GameObject fire = Host.Find("FireStream");
		fire.GetComponent<FireStream>().pattern = new float[] { -1, -1, 1 };
		ParticleSystem flames = Host.Find("Flames").particleSystem;
		fire.SendMessage("TrapStart");
		string seen = "";
		foreach (float t in new[] { 0.2f, 0.5f, 0.5f, 0.5f, 0.6f, 0.4f })
		{
			Frames(t);
			seen += (flames.enableEmission ? "F" : "-") + (fire.collider.enabled ? "C " : "- ");
		}
		// 0.2 s: off, collider still on; 0.7: both off; 1.2: flames, no collider; 1.7: both;
		// 2.3: step 0 (negative) off, collider on; 2.7: both off.
		Assert.Equal("-C -- F- FC -C -- ", seen);
		Assert.True(fire.collider.isTrigger == false && ((Collider)fire.GetComponents(typeof(Collider))[1]).enabled, "the trigger stays on");

		fire.SendMessage("TrapStop");
		Frames(1.5f);
		Assert.Equal(0, fire.GetComponent<FireStream>().step);
		Assert.False(flames.enableEmission);
	}

	// A switch sets its fences to its state; a flip-flop switch alternates; every other switch
	// flips; a switch rests 3 s after each use.
	[Fact]
	public void FenceSwitchesFlipFlopAndFlipTheOthers()
	{
		Start("M1");
		Frames(1.2f);
		ElectricFence fence = Get<ElectricFence>("ElectricFence");
		ElectricFenceTrigger a = Get<ElectricFenceTrigger>("FenceSwitch");
		ElectricFenceTrigger b = new GameObject("OtherSwitch").AddComponent<ElectricFenceTrigger>();
		b.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		b.fences = new[] { fence };
		b.toOn = true;
		a.flipflop = true;
		a.otherSwitches = new[] { b };
		Assert.True(fence.collider.enabled && fence.audio.isPlaying);

		a.StartCoroutine(a.ExecuteSwitch());
		Assert.False(fence.collider.enabled || fence.audio.isPlaying || fence.renderAnimation[0].enabled);
		Assert.True(a.toOn, "flip-flop turned");
		Assert.False(b.toOn, "the other switch flipped");
		Assert.False(a.collider.enabled);
		Frames(3.1f);
		Assert.True(a.collider.enabled, "back after 3 s");

		a.StartCoroutine(a.ExecuteSwitch());
		Assert.True(fence.collider.enabled && fence.audio.isPlaying && fence.renderAnimation[0].running);
		Assert.False(a.toOn);
		Assert.True(b.toOn);

		b.StartCoroutine(b.ExecuteSwitch());
		Assert.True(b.toOn, "no flip-flop: it stays");
		Assert.True(fence.collider.enabled);

		// A fence set off in the scene is turned off 1.1 s after it starts.
		GameObject other = new GameObject("SecondFence");
		other.AddComponent<BoxCollider>();
		other.AddComponent<AudioSource>();
		other.AddComponent<ElectricFence>().on = false;
		Frames(1);
		Assert.True(other.collider.enabled);
		Frames(0.2f);
		Assert.False(other.collider.enabled);
	}

	// The push is divided by the time scale (and the sound's pitch follows it), so a slowed world
	// throws as far.
	[Theory]
	[InlineData(0.5f)]
	public void BallForceIsScaledByTheTimeScale(float timeScale)
	{
		Start("M1");
		BallTrowerTrap trap = Get<BallTrowerTrap>("BallTrowerTrap");
		trap.powerRange = new Vector2(150, 150);
		Time.timeScale = timeScale;
		trap.Shoot();
		Frames(0.2f);
		Rigidbody ball = Host.Find("Ball(Clone)").rigidbody;
		Assert.Equal(150 / timeScale * Time.fixedDeltaTime, ball.velocity.y, 3);
		Assert.Equal(timeScale, trap.audio.pitch);
		Assert.True(trap.audio.isPlaying);
	}

	[Fact]
	public void PoppingEnemyVisitsEveryHeightAndFiresAtItsFireHeights()
	{
		StartRound();
		GameObject enemy = Host.Find("PoppingEnemy");
		EnemyPoppingUpTrap popper = enemy.GetComponent<EnemyPoppingUpTrap>();
		popper.pattern = new[] { -2, 0, 0.6f };
		popper.fireHeights = new[] { false, true, false };
		Frames(0.1f);
		enemy.SendMessage("TrapStart");
		// Each height the enemy comes to rest at (it snaps to the exact value).
		string heights = "";
		float last = -2;
		for (int i = 0; i < 200; i++)
		{
			Engine.Frame(Host.FrameTime);
			float y = enemy.transform.localPosition.y;
			if (y != last && popper.pattern.Contains(y))
				heights += (last = y) + " ";
		}
		Assert.StartsWith("0 0.6 -2 0 0.6 ", heights);
		Assert.Equal(heights.Split(' ').Count(h => h == "0"), Object.FindObjectsOfType(typeof(RollingStones)).Length);
	}
	// The crane travels to a target, lowers its hook to the target's low height, raises it to the
	// high one and travels on; the logs ease their speed (the trap log only once something enables it).
	[Fact]
	public void CraneAndLogsMoveAsTheirCommentsSay()
	{
		StartRound();
		GameObject crane = Host.Find("ContainerLifter");
		Transform hook = crane.transform.Find("Hook");
		crane.SendMessage("TrapStart");
		ContainerLifters lifter = crane.GetComponent<ContainerLifters>();
		float low = 9;
		bool raised = false;
		for (int i = 0; i < 600 && !raised; i++)
		{
			Engine.Frame(Host.FrameTime);
			low = Mathf.Min(low, hook.localPosition.y);
			raised = low < 1.6f && lifter.travelling;
		}
		Assert.True(raised, "hook down to " + low + " and up again");
		Assert.True(hook.localPosition.y > 3.9f && Mathf.Abs(Mathf.Abs(crane.transform.localPosition.x) - 3) < 1);

		Glog_RotateNormal log = Get<Glog_RotateNormal>("RotatingLog");
		log.speed = 0;
		log.targetSpeed = 4;
		log.SendMessage("TrapStart");
		Time.timeScale = 0.5f;
		Frames(2);
		Assert.Equal(2, log.speed, 1);
		Assert.Equal(0.5f, log.audio.pitch);
		Time.timeScale = 1;
		log.targetSpeed = 0;
		Frames(0.5f);
		Assert.Equal(1, log.speed, 1);

		Glog_RotateTrap trap = new GameObject("TrapLog").AddComponent<Glog_RotateTrap>();
		trap.targetSpeed = 300;
		Frames(0.5f);
		Assert.False(trap.enabled);
		Assert.Equal(0, trap.speed);
		trap.enabled = true;
		Frames(0.5f);
		Assert.Equal(100, trap.speed, 0);
		Assert.True(trap.transform.eulerAngles.y > 10);
	}

	// The world light eases to what SetLight asks, then switches itself off; detail removal, mesh
	// combining and the miner's face do their part at the start.
	[Fact]
	public void LevelSetUpObjectsDoTheirPart()
	{
		Start("M1");
		Light light = new GameObject("Sun").AddComponent<Light>();
		WorldLight world = light.gameObject.AddComponent<WorldLight>();
		Frames(0.1f);
		Assert.False(world.enabled);
		world.SetLight(Quaternion.Euler(50, 0, 0), 0.1f, Color.red, 0.7f, RenderSettings.ambientLight, RenderSettings.fogColor);
		for (int i = 0; i < 500 && world.enabled; i++)
			Engine.Frame(Host.FrameTime);
		Assert.False(world.enabled, "done");
		Assert.True(light.color == Color.red && Mathf.Abs(light.intensity - 0.7f) < 0.1f);
		Assert.True(Quaternion.Angle(light.transform.rotation, Quaternion.Euler(50, 0, 0)) < 10);

		// The new player's detail setting is 2: at or below an object's detail removes it.
		SetDetails rock = new GameObject("Rock").AddComponent<SetDetails>();
		rock.myDetail = 2;
		SetDetails bush = new GameObject("Bush").AddComponent<SetDetails>();
		bush.myDetail = 1;
		SetDetails shrub = new GameObject("Shrub").AddComponent<SetDetails>();
		shrub.deleteObject = false;
		shrub.deleteThis = true;
		Frames(0.4f);
		Assert.NotNull(GameObject.Find("Rock"));
		Frames(0.2f);
		Assert.Null(GameObject.Find("Rock"));
		Assert.NotNull(GameObject.Find("Bush"));
		Assert.True(GameObject.Find("Shrub") != null && shrub == null);
		bush.SetDetail(1);
		Frames(0.02f);
		Assert.Null(GameObject.Find("Bush"));

		GameObject rocks = new GameObject("Rocks");
		rocks.AddComponent<MeshCombinerTooly>().allowDetail = 0;
		rocks.transform.parent = new GameObject("Ledge").transform;
		rocks.transform.parent.position = new Vector3(10, 0, 0);
		rocks.transform.position = new Vector3(15, 0, 5);
		for (int i = 0; i < 3; i++)
		{
			GameObject part = new GameObject("Part" + i);
			part.transform.parent = rocks.transform;
			part.AddComponent<MeshFilter>().mesh = new Mesh();
			part.AddComponent<MeshRenderer>().material = new Material { name = "Stone" };
		}
		Frames(0.1f);
		Mesh combined = rocks.GetComponent<MeshFilter>().mesh;
		Assert.Equal(4, combined.parts.Count);
		Assert.Equal(0, rocks.transform.childCount);
		Assert.True(rocks.activeSelf && rocks.transform.localPosition == Vector3.zero && rocks.renderer.material.name == "Stone");
		// The parts stay where they were in the world (the origin).
		Assert.Equal(Vector3.zero, (rocks.transform.localToWorldMatrix * combined.parts[1].transform).MultiplyPoint3x4(Vector3.zero));
		Assert.Null(rocks.GetComponent<MeshCombinerTooly>());

		GameObject miner = new GameObject("MinerHead");
		miner.AddComponent<MeshFilter>();
		Mesh[] faces = { new Mesh { name = "Grin" }, new Mesh { name = "Frown" } };
		miner.AddComponent<MinerFace>().face = faces;
		Frames(0.02f);
		Assert.Contains(miner.GetComponent<MeshFilter>().mesh, faces);
	}

	// Sprite sheets step frame by frame (row 0 on top) and a one-shot one hides at its end; a
	// background scrolls only while seen; fades, pop-up icons and pop-up texts run and go.
	[Fact]
	public void EffectsAnimateAndEnd()
	{
		Start("M1");
		GameObject sheet = new GameObject("Sheet");
		sheet.transform.position = new Vector3(0, -500, 0);
		sheet.AddComponent<MeshRenderer>();
		AnimateTextureXY2 anim = sheet.AddComponent<AnimateTextureXY2>();
		anim.framesX = anim.framesY = 2;
		anim.freq = 0.1f;
		anim.triggerOnce = true;
		string frames = "";
		for (int i = 0; i < 40; i++)
		{
			Engine.Frame(Host.FrameTime);
			Vector2 o = sheet.renderer.material.mainTextureOffset;
			string f = o.x + "," + o.y + " ";
			if (!frames.EndsWith(" " + f) && frames != f)
				frames += f;
		}
		Assert.Equal("0,0.5 0.5,0.5 0,0 0.5,0 ", frames);
		Assert.False(anim.running || sheet.renderer.enabled);
		// Out of view it stops; seen again while stopped, SetRun plays it.
		Vector3 seen = new Vector3(1, Host.Find("Main Camera").transform.position.y, 0);
		sheet.renderer.enabled = true;
		foreach (Vector3 at in new[] { seen, new Vector3(0, -500, 0), seen })
		{
			sheet.transform.position = at;
			Frames(0.1f);
		}
		anim.StartCoroutine(anim.SetRun(true, 0, false, true));
		Frames(0.15f);
		Assert.NotEqual(new Vector2(0.5f, 0), sheet.renderer.material.mainTextureOffset);

		GameObject back = new GameObject("Backdrop");
		back.transform.position = new Vector3(1, Host.Find("Main Camera").transform.position.y, 0);
		back.AddComponent<MeshRenderer>();
		AnimateScrollBackground scroll = back.AddComponent<AnimateScrollBackground>();
		scroll.scrollSpeed = -0.8f;
		scroll.scrollX = true;
		Frames(1.5f);
		Assert.InRange(back.renderer.material.mainTextureOffset.x, -0.25f, -0.15f);
		back.transform.position = new Vector3(1, -500, 0);
		Frames(0.1f);
		float x = back.renderer.material.mainTextureOffset.x;
		Frames(0.5f);
		Assert.Equal(x, back.renderer.material.mainTextureOffset.x);

		GameObject fade = new GameObject("Fade");
		fade.AddComponent<MeshRenderer>();
		fade.AddComponent<ObjectFadeTransparent>().direction = true;
		Frames(1);
		Assert.InRange(fade.renderer.material.color.a, 0.37f, 0.46f);
		Frames(0.8f);
		Assert.Null(GameObject.Find("Fade"));

		GameObject icon = new GameObject("Icon");
		icon.transform.localScale = Vector3.one * 0.7f;
		icon.AddComponent<InventoryIconPopUp>();
		float biggest = 0;
		for (int i = 0; i < 100 && GameObject.Find("Icon") != null; i++)
		{
			Engine.Frame(Host.FrameTime);
			biggest = Mathf.Max(biggest, icon.transform.localScale.x);
		}
		Assert.Null(GameObject.Find("Icon"));
		Assert.InRange(biggest, 1.2f, 1.22f);

		FunkyText first = Funky("First"), second = Funky("Second");
		// The second comes in from the right.
		second.startPos = new Vector3(1.05f, 0, 0);
		Frames(0.5f);
		Assert.Equal(new Vector3(0.5f, 0.85f, 0), first.transform.position);
		Assert.Equal(new Vector3(0.5f, 0.76f, 0), second.transform.position);
		Assert.Equal("First", first.guiText.text);
		Assert.Equal(new[] { 1, 1 }, GameMain.poptextCount);
		Frames(1.5f);
		Assert.Null(GameObject.Find("First"));
		Assert.Null(GameObject.Find("Second"));
		Assert.Equal(new[] { 0, 0 }, GameMain.poptextCount);
	}

	static FunkyText Funky(string text)
	{
		GameObject go = new GameObject(text);
		go.AddComponent<GUIText>();
		FunkyText funky = go.AddComponent<FunkyText>();
		funky.SetMessage(text, 0.5f);
		return funky;
	}

	// Kill timer, particle timer and delayed sound wait their time; the clean-up follower follows
	// the cart once activated, its collider off while the player is dead; the direction check
	// flashes red or green at a touch, then white.
	[Fact]
	public void TimersAndHelpersDoTheirPart()
	{
		Start("M1");
		new GameObject("Debris").AddComponent<KillTimer>().time = 0.5f;
		ParticleTimer sparks = new GameObject("Sparks").AddComponent<ParticleTimer>();
		sparks.gameObject.AddComponent<ParticleSystem>().enableEmission = false;
		sparks.time = 0.5f;
		sparks.StartCoroutine(sparks.Activate());
		tempPlaySound sound = new GameObject("Bell").AddComponent<tempPlaySound>();
		sound.hold = 0.5f;
		sound.audio.clip = new AudioClip { length = 2 };
		Frames(0.4f);
		Assert.True(GameObject.Find("Debris") != null && sparks.particleSystem.enableEmission && !sound.audio.isPlaying);
		Frames(0.2f);
		Assert.False(GameObject.Find("Debris") != null || sparks.particleSystem.enableEmission || !sound.audio.isPlaying);

		CleanUpFollower cleaner = new GameObject("Cleaner").AddComponent<CleanUpFollower>();
		cleaner.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		cleaner.distance = new Vector3(0, 0, -5);
		Frames(0.1f);
		Assert.True(!cleaner.enabled && cleaner.transform.position == Vector3.zero);
		cleaner.Activate();
		Frames(0.05f);
		Assert.Equal(Host.Find("MineCart").transform.position + cleaner.distance, cleaner.transform.position);
		GameMain.playerDead = true;
		Frames(0.05f);
		Assert.False(cleaner.collider.enabled);

		Color seen = Touch("TrackPiece", "TrackPiece");
		Assert.Equal(Color.green, seen);
		Assert.Equal(Color.red, Touch("TrackPiece", "Switch"));
		Frames(1.1f);
		Assert.Equal(Color.white, Host.Find("TrackPiece").renderer.material.color);
	}

	// A DirectionCheck box touched by a body named other; its colour just after.
	static Color Touch(string name, string other)
	{
		GameObject piece = new GameObject(name);
		piece.transform.position = new Vector3(0, 50, 0);
		piece.AddComponent<MeshRenderer>();
		piece.AddComponent<BoxCollider>().isTrigger = true;
		piece.AddComponent<DirectionCheck>();
		GameObject probe = new GameObject(other);
		probe.transform.position = new Vector3(0, 50, 0.5f);
		probe.AddComponent<BoxCollider>();
		probe.AddComponent<Rigidbody>().isKinematic = true;
		Frames(0.1f);
		Object.Destroy(probe);
		return piece.renderer.material.color;
	}
	// Tools kept in the build: the track builder puts the chosen piece with its B end on the
	// builder's A end and stops; the clock prints its time; the strings example lists string's methods.
	[Fact]
	public void ToolsKeptInTheBuild()
	{
		Start("M1");
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter printed = new System.IO.StringWriter();
		System.Console.SetOut(printed);
		try
		{
			TrackBuilderScript builder = new GameObject("TrackBuilder").AddComponent<TrackBuilderScript>();
			Transform end = new GameObject("Adir").transform;
			end.parent = builder.transform;
			end.localPosition = new Vector3(0, 0, 10);
			end.localRotation = Quaternion.Euler(0, 45, 0);
			builder.tracks = new Transform[8];
			for (int i = 0; i < builder.tracks.Length; i++)
			{
				GameObject piece = new GameObject("Piece" + i);
				new GameObject("Bdir").transform.parent = piece.transform;
				piece.transform.Find("Bdir").localPosition = new Vector3(0, 0, -2);
				builder.tracks[i] = Engine.Prefab(piece).transform;
			}
			builder.forwards = trackType.straight5;
			new GameObject("Clock").AddComponent<ClockNSttings>();
			new GameObject("Strings").AddComponent<StringsExample>();
			Frames(0.3f);
			Transform placed = GameObject.Find("Piece2(Clone)").transform;
			Assert.Equal(end.position, placed.Find("Bdir").position);
			Assert.Equal(45, placed.eulerAngles.y, 3);
			Assert.True(builder.forwards == trackType.choose && !builder.enabled);
		}
		finally
		{
			System.Console.SetOut(console);
		}
		Assert.Contains("BuildNext\nstraight5\n", printed.ToString().Replace("\r", ""));
		Assert.Contains("rounded Time: 134.92\nTime = 02:14.92\n", printed.ToString().Replace("\r", ""));
		Assert.Contains("System.Boolean Contains (System.String)\n", printed.ToString().Replace("\r", ""));
	}
}
