using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example on a script of commands and gives back what it printed.</summary>
static class Play
{
	public static string Run(params string[] commands)
	{
		var output = new StringWriter();
		Program.Run(new StringReader(string.Join("\n", commands)), output);
		return output.ToString();
	}

	/// <summary>What the example printed, checked for exceptions on the way.</summary>
	public static string Clean(params string[] commands)
	{
		string output = Run(commands);
		Assert.DoesNotContain("Exception", output);
		return output;
	}
}
