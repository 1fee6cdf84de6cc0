/*
 * Plays several peers at once: commands after "peer N" go to that peer, and each printed line
 * starts with its number in brackets. Walk and Pages return functions of the output printed so
 * far. They read the peer's last inspected stance with Stance, and Turn converts a wanted heading
 * into Mouse X commands. The tests then compare what each peer prints about lobby counts,
 * positions, pages and deaths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class NetworkTests
{
	const string Lobby = "frames 1\nbutton Multiplayer\nframes 1\nbutton Host\nframes 1\npeer 2\nbutton Multiplayer\nframes 1\nbutton Client\nframes 1\ntype 127.0.0.1\nframes 1\nbutton Connect\nframes 3";
	const string Together = Lobby + "\npeer 1\nbutton Start\nframes 3";
	const string Quit = "tap Escape\nsend OnClick PauseMenu/ButtonQuit\nframes 3";

	/// <summary>Turns the peer's player, as last inspected, toward (x, z) and walks it there, to stop units short.</summary>
	static Func<string, string> Walk(int peer, float x, float z, float stop)
	{
		return output =>
		{
			float[] at = Stance(output, peer);
			// Divides by 0.2263, the walk per frame. For example, from (0, 0) to (2, 0) with no
			// stop, 2 / 0.2263 is about 8.84, so 8 frames; a negative result becomes 0.
			double distance = Math.Sqrt((x - at[0]) * (x - at[0]) + (z - at[1]) * (z - at[1])) - stop;
			return Turn(at, x, z) + "axis 1 Vertical\nframes " + Math.Max(0, (int)(distance / 0.2263)) + "\naxis 0 Vertical\nframes 1";
		};
	}

	/// <summary>Takes pages of the row, nearest first (so no page stands before the one aimed at), turning toward each from where the peer stands.</summary>
	static Func<string, string> Pages(int peer, int skip, int take)
	{
		return output =>
		{
			float[] at = Stance(output, peer);
			// The row is eight pages along x 0, at z 3.0 up to 6.5 in steps of 0.5. Sorting by
			// distance from the peer's z and then skipping and taking picks which ones to collect.
			IEnumerable<float> row = Enumerable.Range(1, 8).Select(page => 2.5f + 0.5f * page).OrderBy(z => Math.Abs(z - at[1]));
			return string.Concat(row.Skip(skip).Take(take).Select(z => Turn(at, 0, z) + "tap Mouse0\n")) + "frames 1";
		};
	}

	/// <summary>Where the peer's player stood at its last inspect: x, z and yaw.</summary>
	static float[] Stance(string output, int peer)
	{
		// The rotation line follows the position line, and its middle value is the yaw. Last
		// throws if the peer was never inspected.
		Match m = Regex.Matches(output, @"\[" + peer + @"\] Player\(Clone\) active position \((\S+), \S+, (\S+)\)[^\n]*\n[^\n]*rotation=\(\S+, (\S+),").Last();
		return new[] { Number(m.Groups[1].Value), Number(m.Groups[2].Value), Number(m.Groups[3].Value) };
	}

	/// <summary>The commands that turn a player standing at (x, z, yaw) toward a point; its yaw becomes the new one.</summary>
	static string Turn(float[] at, float x, float z)
	{
		double want = Math.Atan2(x - at[0], z - at[1]) * 180 / Math.PI;
		// C# % keeps the dividend's sign, hence the +540 before the second %, giving a turn in
		// [-180, 180). For example, wanting 90 from yaw 350: -260 % 360 = -260, +540 = 280, % 360
		// = 280, -180 = 100 degrees, sent as 125 units of Mouse X.
		double turn = ((want - at[2]) % 360 + 540) % 360 - 180;
		// Storing the new yaw lets the next Turn inside one Pages call start from it rather than
		// from the inspected yaw.
		at[2] = (float)want;
		return "axis " + (turn / 0.8).ToString(CultureInfo.InvariantCulture) + " Mouse X\nframes 1\naxis 0 Mouse X\nframes 1\n";
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>The lines a peer printed.</summary>
	static string Of(string output, int peer)
	{
		return string.Join("\n", output.Split('\n').Where(l => l.StartsWith("[" + peer + "]")));
	}

	[Fact]
	public void ImguiHostingCountsPlayersStartsAndLeaves()
	{
		string output = Play.Clean(Lobby, "show", "peer 1", "show", "peer 2", "button Back", "frames 2", "peer 1", "show",
			"peer 2", "button Client", "frames 1", "button Connect", "frames 3", "peer 1", "button Start", "frames 2");
		Assert.Contains("[2] text GUI Text: Players : 2\\n(4 recommended)", output);
		Assert.Contains("[1] text GUI Text: Players : 2\\n(4 recommended)", output);
		Assert.Contains("[1] text GUI Text: Players : 1\\n(4 recommended)", output);
		Assert.Contains("[1] level Game", output);
		Assert.Contains("[2] level Game", output);
	}

	[Fact]
	public void ImguiJoiningAndAWrongAddress()
	{
		string output = Play.Clean(Lobby, "show", "peer 3", "button Multiplayer", "frames 1", "button Client", "frames 1", "type 10.0.0.99", "frames 1", "button Connect", "frames 3", "show");
		Assert.Contains("[2] Connexion à 127.0.0.1 réussie !", output);
		Assert.DoesNotContain("[2] button Start", output);
		Assert.Contains("[2] button Back", output);
		Assert.Contains("[3] Connexion impossible à 10.0.0.99", output);
		Assert.Contains("[3] button Connect", output);
	}

	[Fact]
	public void NguiHostingAndJoining()
	{
		string output = Play.Clean("send OnClick Multiplayer/ButtonHost", "frames 1", "peer 2", "input nowhere IPAdressField", "send OnClick ClientMenu/ButtonConnect",
			"show", "frames 300", "input 10.0.0.99 IPAdressField", "send OnClick ClientMenu/ButtonConnect", "frames 2", "show", "frames 300",
			"input 127.0.0.1 IPAdressField", "send OnClick ClientMenu/ButtonConnect", "frames 3", "show", "peer 1", "show",
			"peer 3", "frames 1", "input 127.0.0.1 IPAdressField", "send OnClick ClientMenu/ButtonConnect", "frames 3", "show",
			"peer 2", "send OnClick ClientWaitingMenu/LabelBack", "frames 2", "peer 1", "show", "peer 3", "show",
			"peer 2", "send OnClick ClientMenu/ButtonConnect", "frames 3", "peer 1", "send OnClick MultiplayerHost/LabelBack", "frames 2", "peer 2", "show",
			"peer 1", "send OnClick Multiplayer/ButtonHost", "frames 2", "show");
		Assert.Contains("[2] text ErrorMessage: Type a correct IP !", output);
		Assert.Contains("[2] text ErrorMessage: The connection couldn't be established.", output);
		Assert.Contains("[2] text ErrorMessage: Successfully connected !", output);
		Assert.Contains("[2] text LabelPlayers: Players : 2/4", output);
		Assert.Contains("[1] text LabelPlayers: Players : 2/4", output);
		Assert.Contains("[3] text LabelPlayers: Players : 3/4", output);
		Assert.Contains("[3] text LabelPlayers: Players : 2/4", output);
		Assert.Contains("[1] text LabelPlayers: Players : 2/4", output.Substring(output.IndexOf("[3] text LabelPlayers: Players : 3/4")));
		Assert.Contains("[2] text ErrorMessage: You have been disconnected", output);
		Assert.EndsWith("Players : 1/4", Regex.Matches(output, @"\[1\] text LabelPlayers: .*").Last().Value);
		output = Play.Clean("send OnClick Multiplayer/ButtonHost", "frames 1", "peer 2", "frames 1", "input 127.0.0.1 IPAdressField", "send OnClick ClientMenu/ButtonConnect", "frames 3",
			"peer 1", "send OnClick MultiplayerHost/LabelLaunch", "frames 60");
		Assert.Contains("[1] level Game", output);
		Assert.Contains("[2] level Game", output);
	}

	[Fact]
	public void PlayersSeeEachOtherMoveLightAnimateAndLeave()
	{
		string output = Play.Clean(Together, "peer 2", "axis 1 Vertical", "tap F", "frames 20", "inspect Player(Clone)", "peer 1", "inspect otherPlayer",
			"inspect otherPlayer/lightPlayer", "inspect Player(Clone)", "peer 2", "axis 0 Vertical", Quit, "peer 1", "inspect otherPlayer");
		float walked = Number(Regex.Match(output, @"\[2\] Player\(Clone\) active position \(\S+, \S+, (\S+)\)").Groups[1].Value);
		float seen = Number(Regex.Match(output, @"\[1\] otherPlayer active position \(\S+, \S+, (\S+)\)").Groups[1].Value);
		// The host sees the walking client at most 0.3 units behind, a little over one walking
		// frame.
		Assert.InRange(walked - seen, 0, 0.3);
		Assert.Contains("playing=walk", Of(output, 1).Substring(Of(output, 1).IndexOf("otherPlayer active")));
		Assert.Contains("[1]   Light disabled", output);
		Assert.Contains("[1] no active object otherPlayer", output);
		Assert.Contains("[2] level Menu", output);
	}

	[Fact]
	public void SharedWorldBuildingsPagesBatteriesCreatureAndEndSound()
	{
		string[] buildings = { "Church", "Factory", "OldHouse", "Station", "Workshop" };
		string look = string.Join("\n", buildings.Select(b => "inspect " + b + "(Clone)"));
		string output = Play.Clean(Together, "axis 1 Horizontal", "frames 60", "axis 0 Horizontal", look, "peer 2", look,
			"inspect Player(Clone)", Walk(2, 2, 0, 0), "inspect Player(Clone)", Walk(2, 0, 3, 2.7f), "inspect Player(Clone)", Pages(2, 0, 1), "frames 1", "peer 1", "show", "frames 1000",
			"inspect SlenderPerso(Clone)", "peer 2", "inspect SlenderPerso(Clone)", "inspect Player(Clone)", Pages(2, 1, 7),
			"inspect Player(Clone)", Walk(2, 3, 0, 1.5f), "tap Mouse0", "tap G", "frames 400", "peer 1", "inspect Battery1", "inspect BatteryPickup(Clone)");
		foreach (string b in buildings) Assert.Equal(Position(output, 1, b + "(Clone)"), Position(output, 2, b + "(Clone)"));
		Assert.Contains("[1] no active object Battery1", output);
		Assert.Contains("[1] BatteryPickup(Clone) active", output);
		Assert.Contains("[1] text TextMessage: Someone picked a page ! (7 pages left)", output);
		Assert.Contains("[1] text nbPage: Pages : 1/8", output);
		// The client's random value must equal the server's, so the creature's spawn is decided
		// alike on both peers.
		Match server = Regex.Match(output, @"\[1\] \d+, client rnd : (\d+)"), client = Regex.Match(output, @"\[2\] 0, client rnd : (\d+)");
		Assert.Equal(server.Groups[1].Value, client.Groups[1].Value);
		foreach (int peer in new[] { 1, 2 }) Assert.Contains(Position(output, peer, "SlenderPerso(Clone)"), new[] { "(0.0, 0.0, 40.0)", "(0.0, 0.0, -18.0)" });
		// Sixteen page sounds means each of the eight pages is heard on both peers.
		Assert.Equal(16, Regex.Matches(output, "play PageSound").Count);
		Assert.Matches(@"\[1\] stop Ambiance[\s\S]*\[1\] play EndMusic", output);
		Assert.Matches(@"\[2\] stop Ambiance[\s\S]*\[2\] play EndMusic", output);
		Assert.Single(Regex.Matches(output, @"\[2\] play EndMusic"));
	}

	[Fact]
	public void CreatureFallsAreCorrectedOnEveryPeer()
	{
		string output = Play.Clean(Together, "peer 2", "axis 1 Horizontal", "frames 60", "axis 0 Horizontal", "peer 1", "inspect Player(Clone)", Walk(1, 2, 0, 0), "inspect Player(Clone)", Walk(1, 0, 3, 2.7f), "inspect Player(Clone)", Pages(1, 0, 6), "show", "axis 112.5 Mouse X", "frames 1", "axis 0 Mouse X", "frames 4000", Quit);
		Assert.Contains("[1] text nbPage: Pages : 6/8", output);
		Assert.Contains("[1] level Menu", output);
		// Peer 2 must print its spawn attempt at least four times while peer 1 waits 4000 frames
		// with six pages.
		Assert.True(Regex.Matches(output, @"\[2\] Slenderman spawn tenté").Count >= 4);
	}

	static string Position(string output, int peer, string name)
	{
		// Regex.Match takes the first match only. When nothing matches, the group's Value is an
		// empty string.
		return Regex.Match(output, @"\[" + peer + @"\] " + Regex.Escape(name) + @" active position (\(.*?\))").Groups[1].Value;
	}

	[Fact]
	public void DeathOnlineSpectatorThenDeathScreenWhenAlone()
	{
		// Peer 1 walks to 12 units from the creature at (0, -18) and dies first but stays as a
		// spectator. Only when peer 2 dies too, leaving no one alive, does each load Death, peer 2
		// first.
		string output = Play.Run(Together, "frames 2", "inspect Player(Clone)", Walk(1, 0, -18, 12), "frames 150", "show", "inspect DeadCamera(Clone)",
			"inspect otherPlayer/Camera", "peer 2", "frames 2", "inspect otherPlayer", "inspect otherPlayer/Bip001/Bip001 Pelvis", "inspect Player(Clone)", Walk(2, 0, -18, 12), "frames 150");
		Assert.DoesNotContain("Exception", output);
		Assert.Matches(@"\[1\] Camera active[^\n]*\n[^\n]*\n\[1\]   Camera enabled", output);
		Assert.Contains("[1] text _DEAD_TEXT: You are dead", output);
		Assert.DoesNotContain("[1] text nbPage", output);
		Assert.Contains("[1] DeadCamera(Clone) active", output);
		Assert.Matches(@"\[2\] otherPlayer active position \S+ \S+ \S+\) tag OtherPlayersDead", output);
		Assert.Contains("[2]   Renderer disabled", output);
		Assert.Matches(@"\[2\] level Death[\s\S]*\[1\] level Death", output);
	}

	[Fact]
	public void TouchingTheCreatureKillsOnlyThatPlayer()
	{
		// Peer 2 walks right onto the creature, and peer 1 must stay in the game with its player
		// active.
		string output = Play.Clean(Together, "peer 2", "inspect Player(Clone)", Walk(2, 0, -18, 0), "frames 20", "peer 1", "inspect Player(Clone)");
		Assert.Contains("[2] level Death", output);
		Assert.DoesNotContain("[1] level Death", output);
		Assert.Contains("[1] Player(Clone) active", output);
	}
}
