// Levels 1 "Game": the forest, the player and creature prefabs, pages, batteries, triggers, the HUD
// and the pause menu. From the solo spawn at the origin, facing +z: the pages ahead, batteries one
// turn right, the ladder one turn left, the sound triggers and the creature behind.
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// Sizes a box collider centred on the object and returns it, so callers can still move its
	/// centre; with trigger set it reports overlaps instead of blocking.
	/// </summary>
	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		return go.Add<BoxCollider>(b => { b.size = new Vector3(x, y, z); b.isTrigger = trigger; });
	}

	static AudioSource Sound(GameObject go, string clip, bool play)
	{
		return go.Add<AudioSource>(a => { a.clip = Clip(clip); a.playOnAwake = play; });
	}

	/// <summary>
	/// Builds the player with its camera, light, bone chain and foot sounds, and returns what
	/// Engine.Prefab makes of it; Game hands that result to SpawnPlayers as its player.
	/// </summary>
	static GameObject Player()
	{
		GameObject player = Go("Player");
		player.tag = "Player";
		player.layer = 11;
		player.Add<CharacterController>(c => c.center = new Vector3(0, 1, 0));
		player.Add<Animation>();
		Sound(player, "FlashlightClick", false);
		player.Add<Movement>(m => { m.Right = KeyCode.D; m.Left = KeyCode.A; m.Forward = KeyCode.W; m.Backward = KeyCode.S; m.Running = KeyCode.LeftShift; m.gravity = 1; });
		player.Add<FirstPerson>();
		player.Add<AnimationController>(a => { a.Walking = new AnimationClip { name = "walk" }; a.Running = new AnimationClip { name = "run" }; a.Idle = new AnimationClip { name = "idle" }; });
		player.Add<LadderManager>();
		player.Add<Flashlight>(f =>
		{
			f.ToggleFlashlight = KeyCode.F;
			f.Sound = Clip("FlashlightClick");
			f.DecreaseIntensity = 0.2f;
			f.BatteryFull = Picture("BatteryFull");
			f.Battery3Quarter = Picture("Battery3Quarter");
			f.BatteryMiddle = Picture("BatteryMiddle");
			f.Battery1Quarter = Picture("Battery1Quarter");
			f.BatteryEmpty = Picture("BatteryEmpty");
		});
		player.Add<Battery>();
		// The drop prefab comes from Pickup, so it is a 0.2 by 0.3 by 0.2 Rigidbody box tagged
		// Battery, like the two batteries laid out in Game.
		player.Add<BatteryManager>(b => { b.UseBattery = KeyCode.R; b.DropKey = KeyCode.G; b.BatteryPickup = Engine.Prefab(Pickup("BatteryPickup", 0, 0)); });
		player.Add<ScriptCollecter>(s => { s.PageSound = Clip("PageSound"); s.SoundScary = Clip("ScarySound"); });
		player.Add<ScaryLookingSounds>(s => { s.HorrorsSound = new[] { Clip("Horror1"), Clip("Horror2") }; s.reUseSoundAfter = 5; });
		player.Add<Death>(d => d.camDead = DeadCamera());
		player.Add<PlayerOnline>();
		var sync = player.Add<PlayerSync>();
		player.Add<NetworkView>(v => v.observed = sync);

		GameObject camera = Go("Camera", player, 0, 1.7f);
		camera.tag = "MainCamera";
		camera.Add<Camera>();
		camera.Add<AudioListener>();
		camera.Add<NoiseEffect>();
		camera.Add<AmbientObscurance>();
		camera.Add<BloomAndLensFlares>();
		camera.Add<Vignetting>();
		camera.Add<DepthOfFieldScatter>();
		GameObject light = Go("lightPlayer", player, 0, 1.6f);
		light.Add<Light>(l => l.intensity = 2.8f);
		light.Add<LensFlare>();
		Go("OtherPlayerView", player, 0, 1.7f);
		GameObject bone = Go("Bip001", player);
		// Each name becomes a child of the one before, so the chain runs Bip001, Pelvis, Spine and
		// on to wrench, nine levels below Bip001; only the pelvis and the wrench get a Renderer.
		foreach (string name in new[] { "Bip001 Pelvis", "Bip001 Spine", "Bip001 Spine1", "Bip001 Neck", "Bip001 R Clavicle", "Bip001 R UpperArm", "Bip001 R Forearm", "Bip001 R Hand", "wrench" })
		{
			bone = Go(name, bone);
			if (name == "Bip001 Pelvis" || name == "wrench") bone.Add<Renderer>();
		}
		GameObject feet = Go("Audio_foots", player);
		Sound(feet, "Steps", false);
		Sound(feet, "Steps", false);
		// The trigger is raised by 0.2, half its height, so it spans from the player's origin up
		// to 0.4 and overlaps the thin floor triggers at y 0.
		Box(feet, 0.6f, 0.4f, 0.6f, true).center = new Vector3(0, 0.2f, 0);
		feet.Add<FootsSounds>(f =>
		{
			f.WalkingOnDirt = Clip("WalkDirt");
			f.RunningOnDirt = Clip("RunDirt");
			f.WalkingOnStone = Clip("WalkStone");
			f.RunningOnStone = Clip("RunStone");
			f.WalkingOnWood = Clip("WalkWood");
			f.RunningOnWood = Clip("RunWood");
			f.Ladder = Clip("LadderSteps");
		});
		Sound(Go("Breathing", player), "Breathing", false);
		Go("Spawners", player);
		return Engine.Prefab(player);
	}

	static GameObject DeadCamera()
	{
		GameObject go = Go("DeadCamera");
		go.Add<Camera>();
		go.Add<ChangePlayerView>();
		return Engine.Prefab(go);
	}

	static GameObject Creature()
	{
		GameObject creature = Go("SlenderPerso");
		creature.layer = 9;
		creature.Add<CharacterController>(c => { c.center = new Vector3(0, 1.5f, 0); c.height = 3; });
		creature.Add<NetworkView>();
		creature.Add<Slender>(s => { s.TrySpawnEvery = 20; s.PercentageOfSlenderSpawn = 100; });
		creature.Add<SlenderTP>(s => { s.TrySpawnEvery = 60; s.PercentageOfSpawnSlender = 100; });
		creature.Add<SlenderMovement>();
		GameObject body = Go("Body", creature);
		body.layer = 8;
		body.Add<Renderer>();
		// The body's box runs from the ground to 3 units up, the same span as the
		// CharacterController of height 3 centred at 1.5.
		Box(body, 0.8f, 3, 0.8f).center = new Vector3(0, 1.5f, 0);
		return Engine.Prefab(creature);
	}

	static GameObject Pickup(string name, float x, float z)
	{
		GameObject go = Go(name, null, x, 1.7f, z);
		go.tag = "Battery";
		go.Add<Renderer>();
		go.Add<Rigidbody>();
		Box(go, 0.2f, 0.3f, 0.2f);
		return go;
	}

	static GameObject Text(string name, GameObject parent, bool shown = true)
	{
		GameObject go = Go(name, parent);
		go.Add<GUIText>(t => t.enabled = shown);
		return go;
	}

	static void Trigger(string tag, float x, float z)
	{
		// The object is named and tagged alike. The 8 by 8 box is centred on x, z, so FloorStone
		// at z 12 covers z 8 to 16, and the four floors in Game leave 4-unit gaps between them.
		GameObject floor = Go(tag, null, x, 0, z);
		floor.tag = tag;
		Box(floor, 8, 0.2f, 8, true);
	}

	static void Game()
	{
		// The terrain's centre is at y -1 and its box is 2 thick, so the box's top face lies at y
		// 0, where the player and the floor triggers stand.
		GameObject terrain = Go("Terrain", null, 0, -1);
		terrain.Add<Terrain>();
		Box(terrain, 2000, 2, 2000);
		Go("Sun").Add<Light>();
		// A QualityManager is made only when no object of that name exists yet, so loading this
		// level never adds a second one beside one already found.
		if (GameObject.Find("QualityManager") == null) Go("QualityManager").Add<QualityManager>();
		Go("CameraManager");
		Go("LvlInit").Add<LvlInit>();
		Go("SpawnSlender", null, 0, 0, -18);
		GameObject spawn = Go("SpawnPlayers");
		spawn.Add<SpawnPlayers>(s => { s.player = Player(); s.slenderman = Creature(); });
		string[] tiers = { "Easy", "Medium", "Hard", "VeryHard" };
		// Rows are x, z pairs in the order of tiers: Easy at (0, 40), Medium at (40, 0), Hard at
		// (-40, 0) and VeryHard at (0, 60). Each spawner's tag matches its name.
		float[,] spots = { { 0, 40 }, { 40, 0 }, { -40, 0 }, { 0, 60 } };
		for (int i = 0; i < 4; i++) Go("SlenderSpawner" + tiers[i], null, spots[i, 0], 0, spots[i, 1]).tag = "SlenderSpawner" + tiers[i];
		Go("SlenderSpawnerRoof", null, -40, 6, 20).tag = "SlenderSpawnerHard";

		GameObject builds = Go("BuildsSpawner");
		builds.Add<NetworkView>();
		var buildings = builds.Add<BuildsSpawner>();
		int[] counts = { 2, 3, 2, 2, 1 };
		string[] names = { "Church", "Factory", "OldHouse", "Station", "Workshop" };
		for (int i = 0; i < 5; i++)
		{
			GameObject building = Go(names[i]);
			building.Add<Renderer>();
			// Each prefab goes into the public BuildsSpawner field of the same name, found by
			// reflection. A name without such a field makes GetField return null and SetValue
			// throw.
			typeof(BuildsSpawner).GetField(names[i]).SetValue(buildings, Engine.Prefab(building));
			// Spawn points are 100 apart in x and 40 apart in z. Factory (i 1) gets SpawnFactory01
			// to 03 at x -100 and z 100, 140 and 180. The "0" prefix gives two digits only while a
			// count stays below 10.
			for (int n = 1; n <= counts[i]; n++) Go("Spawn" + names[i] + "0" + n, null, 100 * (i - 2), 0, 60 + 40 * n);
		}

		// Page i sits at eye height at z 2.5 + 0.5i, so Page1 is at 3 and Page8 at 6.5. Their thin
		// boxes are solid, not triggers.
		for (int i = 1; i <= 8; i++) Box(Go("Page" + i, null, 0, 1.7f, 2.5f + 0.5f * i), 0.4f, 0.5f, 0.05f);
		Pickup("Battery1", 3, 0);
		Pickup("Battery2", 3.5f, 0);
		// The ladder's origin is at height 5 and its box is 10 tall, so it stands from the ground
		// to y 10, half a unit to the left of the spawn.
		GameObject ladder = Go("Ladder", null, -0.5f, 5);
		ladder.tag = "Ladder";
		Box(ladder, 0.2f, 10, 1);
		Trigger("FloorDirt", 0, 0);
		Trigger("FloorStone", 0, 12);
		Trigger("FloorMetal", 12, 0);
		Trigger("FloorWood", 0, -12);
		GameObject shed = Go("Shed", null, 0, 0, -4);
		GameObject creak = Go("CreakTrigger", shed, 0, 1);
		Box(creak, 4, 2, 1, true);
		creak.Add<PlaySoundTrigger>(p => { p.soundToPlay = Clip("Creak"); p.volume = 1; });
		Sound(Go("CricketSound", null, 0, 1, -30), "Crickets", true);
		// The tween is added disabled with TweenVolume's defaults of 1 to 0. Once played, it takes
		// the cricket volume down to silence over 2 seconds.
		Tween<TweenVolume>(GameObject.Find("CricketSound"), 2);
		GameObject fade = Go("CricketTrigger", null, 0, 1, -7);
		Box(fade, 4, 2, 1, true);
		fade.Add<FadeSound>();
		GameObject owl = Go("Owl");
		Sound(owl, "Owl", true);
		Go("RandomSounds", null, 0, 0, 10).Add<RandomSounds>(r => { r.ObjectsToSpawn = new[] { Engine.Prefab(owl) }; r.PercentageOfSpawnSound = 100; });

		GameObject music = Go("_MusicManager");
		Sound(music, "Ambiance", true);
		Sound(music, "EndMusic", false);
		GameObject pages = Go("PagesManager");
		pages.Add<NetworkView>();
		// Clip builds a new placeholder on each call, so this EndMusic clip is a different object
		// from the one on _MusicManager, alike only in name.
		pages.Add<PageManager>(p => p.AmbianceAllPages = Clip("EndMusic"));

		GameObject hud = Go("HUD");
		Text("nbPage", hud);
		Go("Battery", hud).Add<GUITexture>();
		Text("nbBattery", hud);
		Text("TextMessage", hud, false);
		Text("_DEAD_TEXT", null, false).guiText.text = "You are dead";
		GameObject screamer = Go("_Screamer");
		screamer.Add<GUITexture>(t => { t.texture = Picture("Screamer"); t.enabled = false; });
		screamer.Add<Screamers>(s => { s.TryEvery = 30; s.PercentageOfScreamer = 100; s.screamerSound = Clip("Scream"); });

		GameObject root = Go("UI Root");
		var pause = Go("Pause", root).Add<Pause>();
		GameObject background = Go("PauseBackground", root);
		// The pause background starts invisible. Its tween runs alpha from 0 to 1 on a forward
		// play and back to 0 on a reverse play, as Resume does.
		background.Add<UIWidget>(w => w.alpha = 0);
		Tween<TweenAlpha>(background, 0.3f).from = 0;
		background.GetComponent<TweenAlpha>().to = 1;
		GameObject menu = Go("PauseMenu", root);
		// The menu starts at scale zero. TweenScale's to defaults to one, so a forward play grows
		// the menu to full size and Resume's reverse play shrinks it again.
		Tween<TweenScale>(menu, 0.3f).from = Vector3.zero;
		menu.transform.localScale = Vector3.zero;
		GameObject options = Panel("OptionMenu", root, false);
		Button("ButtonResume", menu, () => { pause.SetNotPause(); background.GetComponent<TweenAlpha>().PlayReverse(); menu.GetComponent<TweenScale>().PlayReverse(); });
		Button("ButtonOptions", menu, () => options.GetComponent<TweenScale>().PlayReverse());
		Button("ButtonQuit", menu, pause.QuitLevel);
		Go("CheckMouseAxis", options).Add<UIToggle>().onChange.Add(new EventDelegate(() => pause.InvertMouseAxis(UIToggle.current.value)));
		var volume = Go("AmbianceVolume", options).Add<UIInput>();
		// The text is parsed with the invariant culture, so 0.5 means one half on any machine.
		// Text that is not a number makes float.Parse throw FormatException out of the UIInput
		// value setter.
		volume.onChange.Add(new EventDelegate(() => pause.SetAmbianceVolume(float.Parse(volume.value, System.Globalization.CultureInfo.InvariantCulture))));
		var sensitivity = Go("MouseSensitivity", options).Add<UIInput>();
		sensitivity.onChange.Add(new EventDelegate(() => pause.SetMouseSensitivity(float.Parse(sensitivity.value, System.Globalization.CultureInfo.InvariantCulture))));
		Options(options);
	}
}
