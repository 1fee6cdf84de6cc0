// The start: reads the player's commands and runs the frames of every peer. Each peer is its own copy
// of the engine, the game and the levels, loaded into its own AssemblyLoadContext; the peers share
// only the loopback channel, made of plain .NET types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

public static class Program
{
	/// <summary>
	/// Loads UnityEngine and Assembly-CSharp afresh from the program's folder in each context. For
	/// any other name Load returns null, so the default context supplies it and the peers share
	/// those types, such as the inbox dictionaries.
	/// </summary>
	class PeerContext : AssemblyLoadContext
	{
		string folder;

		public PeerContext(string folder) { this.folder = folder; }

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(folder, name.Name + ".dll");
			return name.Name == "UnityEngine" || name.Name == "Assembly-CSharp" ? LoadFromAssemblyPath(path) : null;
		}
	}

	public static void Main() { Run(Console.In, Console.Out); }

	public static void Run(TextReader input, TextWriter output)
	{
		var inboxes = new Dictionary<int, Queue<object[]>>();
		var servers = new Dictionary<int, int>();
		var peers = new SortedDictionary<int, Func<string, bool>>();
		string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
		int current = 1, round = 0;
		Func<int, Func<string, bool>> open = n =>
		{
			// Each peer gets its own copy of Example.dll, and Peer.Open is called on that copy.
			Assembly game = new PeerContext(folder).LoadFromAssemblyPath(Path.Combine(folder, "Example.dll"));
			MethodInfo start = game.GetType("Peer").GetMethod("Open");
			return (Func<string, bool>)start.Invoke(null, new object[] { n, inboxes, servers, output });
		};
		peers[current] = open(current);
		Action frame = () =>
		{
			round++;
			// Peers run in ascending number each round. The loop walks a copy because a peer whose
			// command returns false is removed during it.
			foreach (KeyValuePair<int, Func<string, bool>> peer in new List<KeyValuePair<int, Func<string, bool>>>(peers))
				if (!peer.Value("frame " + round)) peers.Remove(peer.Key);
		};
		string line;
		while (peers.Count > 0 && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] words = line.Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1] : "";
			if (words[0] == "quit") break;
			// frames N runs N rounds, stopping early once no peer is left.
			if (words[0] == "frames") for (int i = int.Parse(rest); i > 0 && peers.Count > 0; i--) frame();
			else if (words[0] == "peer")
			{
				current = int.Parse(rest);
				// Naming a peer switches to it and opens it on first use.
				if (!peers.ContainsKey(current)) peers[current] = open(current);
			}
			else if (!peers.ContainsKey(current)) output.WriteLine("peer " + current + " has quit");
			else if (words[0] == "tap")
			{
				// tap holds the key through exactly one frame of all peers, then releases it
				// unless that frame made the peer quit.
				peers[current]("down " + rest);
				frame();
				if (peers.ContainsKey(current)) peers[current]("up " + rest);
			}
			else peers[current](line);
		}
	}
}
