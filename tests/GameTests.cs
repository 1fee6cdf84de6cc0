/*
 * Drives the Game level through scripted command lists and checks the text that Play.Clean
 * returns. Game prefixes each list with one frame, a load of the Game level and two more frames.
 * Assertions search the output with regexes, and Position reads coordinates back from inspect
 * lines. The three turn scripts rotate the player by holding Mouse X for a single frame.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
	/// <summary>
	/// At 0.8 degrees of yaw per unit, which MouseLookWithTheInvertedAxis bears out, 112.5 turns 90
	/// degrees right, -112.5 turns 90 left and 225 turns 180. Zeroing the axis afterwards keeps the
	/// turn to one frame.
	/// </summary>
	const string Right = "axis 112.5 Mouse X\nframes 1\naxis 0 Mouse X\nframes 1";
	const string Left = "axis -112.5 Mouse X\nframes 1\naxis 0 Mouse X\nframes 1";
	const string Around = "axis 225 Mouse X\nframes 1\naxis 0 Mouse X\nframes 1";

	static string Game(params object[] commands)
	{
		return Play.Clean(new object[] { "frames 1", "level Game", "frames 2" }.Concat(commands).ToArray());
	}

	/// <summary>
	/// Regex.Escape keeps the parentheses in names such as Player(Clone) literal. An index past the
	/// matches found throws instead of returning an empty string.
	/// </summary>
	static string Position(string output, string name, int index = 0)
	{
		return Regex.Matches(output, Regex.Escape(name) + @" active position (\(.*?\))")[index].Groups[1].Value;
	}

	[Fact]
	public void PlayerAtTheSpawnCreatureAtSpawnSlender()
	{
		string output = Game("inspect Player(Clone)", "inspect SlenderPerso(Clone)", "inspect SpawnSlender");
		Assert.Equal("(0.0, 0.0, 0.0)", Position(output, "Player(Clone)"));
		Assert.Equal(Position(output, "SpawnSlender"), Position(output, "SlenderPerso(Clone)"));
	}

	[Fact]
	public void EachBuildingAtOneOfItsSpawnPoints()
	{
		string[] buildings = { "Church", "Factory", "OldHouse", "Station", "Workshop" };
		// Each building has three numbered spawn objects, and its printed position must equal one
		// of theirs.
		string output = Game(buildings.SelectMany(b => new object[] { "inspect " + b + "(Clone)", "inspect Spawn" + b + "01", "inspect Spawn" + b + "02", "inspect Spawn" + b + "03" }).ToArray());
		foreach (string building in buildings)
		{
			string[] spots = Regex.Matches(output, "Spawn" + building + @"0\d active position (\(.*?\))").Select(m => m.Groups[1].Value).ToArray();
			Assert.Contains(Position(output, building + "(Clone)"), spots);
		}
	}

	[Fact]
	public void SurvivalTimeAndPhraseOnTheDeathScreen()
	{
		// The 180-degree turn after 200 frames faces the creature, as in
		// LookingAtTheCreatureRaisesGrainFlickersAndKills. The death screen then shows minutes,
		// seconds and one of three phrases, and its return button loads Menu.
		string output = Game("frames 200", Around, "frames 150", "show", "send OnClick ButtonReturn");
		Assert.Matches(@"text LabelDeath: You survived 0m[56]s\\n(It was always behind you\.|The forest keeps what it finds\.|Nobody leaves before dawn\.)", output);
		Assert.Matches(@"level Death\n[\s\S]*\[1\] level Menu\n", output);
	}

	[Fact]
	public void MinutesAndTheWrappedSecondsAfterAMinute()
	{
		// Past a minute the seconds restart from zero, so the label reads 1m and one digit.
		Assert.Matches(@"text LabelDeath: You survived 1m[5-9]s", Game("frames 3200", "axis 1 Vertical", "frames 250", "show"));
	}

	[Fact]
	public void WalkRunBackAndSprintFatigue()
	{
		// Walking 50 frames reaches z 11.31, about 0.226 a frame, the figure NetworkTests.Walk
		// divides by. Sprinting 50 frames adds 16.86, and Vertical -1 for 50 frames takes back
		// 7.23. The later inspects expect run, walk, then run again as fatigue comes and goes,
		// with Breathing played once.
		string output = Game("down W", "frames 50", "inspect Player(Clone)", "down LeftShift", "frames 50", "inspect Player(Clone)",
			"up W", "axis -1 Vertical", "frames 50", "inspect Player(Clone)", "axis 1 Vertical", "frames 650", "inspect Player(Clone)", "frames 760", "inspect Player(Clone)", "frames 100", "inspect Player(Clone)");
		Assert.Equal("(0.0, 0.0, 11.31)", Position(output, "Player(Clone)"));
		Assert.Equal("(0.0, 0.0, 28.17)", Position(output, "Player(Clone)", 1));
		Assert.Equal("(0.0, 0.0, 20.94)", Position(output, "Player(Clone)", 2));
		string[] states = Regex.Matches(output, @"CurrentAnimState=(\w+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal(new[] { "walk", "run", "walk", "run", "walk", "run" }, states);
		Assert.Single(Regex.Matches(output, "play Breathing"));
	}

	[Fact]
	public void MouseLookWithTheInvertedAxis()
	{
		// Right leaves yaw at 90. Mouse Y 10 for a frame pitches 8 degrees to 352; once the
		// checkbox inverts the axis, two frames add 16, wrapping 352 to 8.
		string output = Game(Right, "axis 10 Mouse Y", "frames 1", "axis 0 Mouse Y", "frames 1", "inspect Player(Clone)/Camera",
			"send OnClick OptionMenu/CheckMouseAxis", "axis 10 Mouse Y", "frames 2", "axis 0 Mouse Y", "frames 1", "inspect Player(Clone)/Camera");
		Assert.Matches(@"rotation=\(352\.0, 90\.0, 0\.0\)[\s\S]*rotation=\(8\.0, 90\.0, 0\.0\)", output);
	}

	[Fact]
	public void LadderClimbsWhenFacedCloseUp()
	{
		// Walking straight ahead must not climb. After reloading and turning 90 degrees left, the
		// same walk reaches the ladder and lifts the player to y 2.
		string output = Game("axis 1 Vertical", "frames 50", "inspect Player(Clone)", "axis 0 Vertical", "level Game", Left, "axis 1 Vertical", "frames 50", "inspect Player(Clone)");
		Assert.Contains("isOnLadder=False", output);
		Assert.Contains("isOnLadder=True", output);
		Assert.Matches(@"Player\(Clone\) active position \(0\.0, 2\.0", output);
	}

	[Fact]
	public void FloorTriggersSwitchStepsAndTheCreatureKills()
	{
		// The forward and backward walks cross floor triggers, so the step sounds change from dirt
		// to stone to wood. The backward walk ends at the creature, and Death is the last level
		// loaded.
		string output = Game("axis 1 Vertical", "frames 50", "axis 0 Vertical", "frames 1", "axis -1 Vertical", "frames 300");
		Assert.Matches(@"play WalkDirt\n\[1\] play RunDirt[\s\S]*volume WalkDirt 0.5[\s\S]*play WalkStone\n\[1\] play RunStone[\s\S]*volume WalkStone 0\n[\s\S]*play WalkWood", output);
		Assert.Matches(@"\] SlenderPerso\(Clone\)\n[\s\S]*level Death\n$", output);
	}

	[Fact]
	public void FlashlightTogglesDrainsAndShowsTheBattery()
	{
		string output = Game("frames 50", "inspect Player(Clone)/lightPlayer", "frames 300", "show", "tap F", "frames 100", "inspect Player(Clone)/lightPlayer",
			"tap F", Right, "tap Mouse0", "frames 1100", "inspect Player(Clone)/lightPlayer", "tap R", "frames 1", "inspect Player(Clone)/lightPlayer");
		Assert.Contains("intensity=2.696", output);
		Assert.Contains("texture Battery: Battery3Quarter", output);
		Assert.Contains("play FlashlightClick", output);
		Assert.Contains("Light disabled: intensity=2.09", output);
		Assert.Equal(new[] { "enabled", "enabled", "disabled", "enabled" }, Regex.Matches(output, @"LensFlare (\w+)").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void BatteriesArePickedUsedAndDropped()
	{
		// The two clicks pick up two batteries (x 2). R uses one and G drops the other (x 0),
		// which starts at (1.0, 1.7, 0.0) moving 4 units a second along x. The last click takes it
		// back (x 1).
		string output = Game(Right, "tap Mouse0", "tap Mouse0", "frames 1", "show", "tap R", "frames 1", "inspect Player(Clone)/lightPlayer", "tap G", "frames 1", "show", "inspect BatteryPickup(Clone)", "tap Mouse0", "frames 1", "show");
		Assert.Matches(@"x 2[\s\S]*intensity=3.1[\s\S]*x 0[\s\S]*x 1", output);
		Assert.Contains("BatteryPickup(Clone) active position (1.0, 1.7, 0.0)", output);
		Assert.Contains("velocity=(4.0, 0.0, 0.0)", output);
	}

	[Fact]
	public void PagesCountRaiseTheChanceAndEndTheGame()
	{
		// The spawn chance grows with pages, printed as 106 after one page and 148 after all
		// eight. The first page sound must come before the first scary sound, and the eighth page
		// swaps the ambiance for the end music.
		string output = Game("tap Mouse0", "frames 1", "show", "inspect SlenderPerso(Clone)", "frames 150",
			"tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", "frames 1", "show", "inspect SlenderPerso(Clone)", "frames 400");
		Assert.Contains("text nbPage: Pages : 1/8", output);
		Assert.Contains("PercentageOfSpawnSlender=106", output);
		Assert.Contains("play PageSound\n", output.Substring(0, output.IndexOf("play ScarySound")));
		Assert.Contains("text nbPage: HELP!", output);
		Assert.Contains("PercentageOfSpawnSlender=148", output);
		Assert.Equal(8, Regex.Matches(output, "play PageSound").Count);
		Assert.Matches(@"stop Ambiance\n[\s\S]*play EndMusic", output);
	}

	[Fact]
	public void LookingAtTheCreatureRaisesGrainFlickersAndKills()
	{
		string output = Game("tap Mouse0", Around, "frames 50", "inspect Player(Clone)/Camera", "inspect Player(Clone)/lightPlayer", "frames 25", "inspect Player(Clone)/lightPlayer", "frames 40");
		Assert.Single(Regex.Matches(output, "play Horror"));
		Assert.Contains("grainIntensityMin=2.2", output);
		Assert.Contains("Light enabled", output);
		Assert.Contains("Light disabled", output);
		Assert.EndsWith("[1] level Death\n", output);
		// The second run turns away after 30 frames, so the light goes from disabled back to
		// enabled.
		output = Game(Around, "frames 30", "inspect Player(Clone)/lightPlayer", Around, "frames 60", "inspect Player(Clone)/lightPlayer");
		Assert.Matches(@"Light disabled[\s\S]*Light enabled", output);
	}

	[Fact]
	public void CreatureAppearsByTierStaysIfSeenAndGoesBack()
	{
		// With no pages the creature appears at (0, 0, 40), straight ahead of the player, and
		// stays while seen; after the turn it moves to (0, 0, -18) at yaw 180. Six pages bring it
		// to (-40, 0, 0).
		string output = Game("frames 1000", "inspect SlenderPerso(Clone)", "frames 850", "inspect SlenderPerso(Clone)", Right, "frames 1000", "inspect SlenderPerso(Clone)");
		Assert.Equal(new[] { "(0.0, 0.0, 40.0)", "(0.0, 0.0, 40.0)", "(0.0, 0.0, -18.0)" }, Regex.Matches(output, @"SlenderPerso\(Clone\) active position (\(.*?\))").Select(m => m.Groups[1].Value));
		Assert.Contains("rotation=(0.0, 180.0, 0.0)", output);
		output = Game("tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", "tap Mouse0", Right, "frames 1000", "inspect SlenderPerso(Clone)");
		Assert.Equal("(-40.0, 0.0, 0.0)", Position(output, "SlenderPerso(Clone)"));
		output = Game("tap Mouse0", "frames 5500");
		Assert.Equal(2, Regex.Matches(output, "Démarrage de la co routine").Count);
		Assert.DoesNotContain("re téléportation", output);
	}

	[Fact]
	public void JumpScareHidesTheHudForHalfASecond()
	{
		// Of the two shows, 30 frames apart, one holds the screamer texture and the other the page
		// counter, so the scream hides the HUD for less than 30 frames.
		string output = Game("frames 1500", "show", "frames 30", "show");
		Assert.Contains("play Scream\n", output);
		Assert.Single(Regex.Matches(output, "texture _Screamer: Screamer"));
		Assert.Single(Regex.Matches(output, "text nbPage"));
	}

	[Fact]
	public void PauseFreezesThePlayerAndScaresAndHoldsTheOptions()
	{
		// While paused, 1600 frames pass with no scream and no movement. Sensitivity 80 turns one
		// unit of Mouse X into 1.6 degrees, twice the 0.8 seen elsewhere, and the options still
		// hold after resume.
		string output = Game("tap Escape", "axis 1 Vertical", "frames 1600", "inspect Player(Clone)", "input 0.3 AmbianceVolume", "input 80 MouseSensitivity",
			"send OnClick PauseMenu/ButtonResume", "frames 1", "axis 1 Mouse X", "frames 1", "inspect Player(Clone)", "tap Escape", "send OnClick PauseMenu/ButtonQuit");
		Assert.DoesNotContain("play Scream", output);
		Assert.Contains("Movement disabled", output);
		Assert.Equal("(0.0, 0.0, 0.0)", Position(output, "Player(Clone)"));
		Assert.Contains("volume Ambiance 0.3", output);
		Assert.Contains("mouseSensitivity=80", output);
		Assert.Contains("rotation=(0.0, 1.6, 0.0)", output);
		Assert.Matches(@"level Game\n[\s\S]*\[1\] level Menu\n", output);
	}

	[Fact]
	public void RandomAmbientSounds()
	{
		string output = Game("frames 505", "inspect Owl(Clone)", "frames 2500");
		Assert.Contains("Owl(Clone) active position (0.0, 0.0, 10.0)", output);
		Assert.Equal(6, Regex.Matches(output, "play Owl").Count);
	}

	[Fact]
	public void SoundTriggerOnceAndCricketFade()
	{
		// Creak must play only once over the back-and-forth walk, while the crickets fade to 0 and
		// return to 1.
		string output = Game("axis -1 Vertical", "frames 60", "axis 0 Vertical", "frames 100", "axis 1 Vertical", "frames 40", "axis 0 Vertical", "frames 100");
		Assert.Single(Regex.Matches(output, "play Creak"));
		Assert.Matches(@"entré\n[\s\S]*volume Crickets 0\n[\s\S]*volume Crickets 1\n", output);
	}

	[Fact]
	public void OnScreenMessageShowsThenHides()
	{
		string output = Game(Right, "tap Mouse0", "tap Mouse0", "tap R", "frames 1", "tap R", "show", "frames 101", "show");
		Assert.Contains("text TextMessage: Votre batterie est pleine !", output);
		Assert.Single(Regex.Matches(output, "TextMessage"));
	}

	[Fact]
	public void QualityPresetAppliesInTheGameLevelEachTime()
	{
		// No Game prefix is used here, so a preset can be picked in the menu first. Fastest takes
		// effect on the load that follows, and Fantastic takes effect on the second Game load.
		string output = Play.Clean("frames 1", "send OnClick Quality/Fastest", "level Game", "frames 2", "inspect Player(Clone)/Camera", "inspect Terrain", "inspect Sun",
			"level Menu", "send OnClick Quality/Fantastic", "level Game", "frames 2", "inspect Player(Clone)/Camera");
		Assert.Contains("AmbientObscurance disabled", output);
		Assert.Contains("Vignetting disabled", output);
		Assert.Contains("detailObjectDensity=0.4", output);
		Assert.Contains("color=RGBA(0, 0, 0, 1)", output);
		Assert.Contains("BloomAndLensFlares enabled", output);
	}
}
