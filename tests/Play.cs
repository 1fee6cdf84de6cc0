using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example on a script of commands and gives back what it printed. A step is a
/// command, or a function that makes commands from what was printed so far.</summary>
static class Play
{
	class Script : TextReader
	{
		Queue<object> steps;
		Queue<string> lines = new Queue<string>();
		StringWriter output;

		public Script(object[] steps, StringWriter output)
		{
			this.steps = new Queue<object>(steps);
			this.output = output;
		}

		public override string ReadLine()
		{
			while (lines.Count == 0 && steps.Count > 0)
			{
				object step = steps.Dequeue();
				string text = step as string ?? ((Func<string, string>)step)(output.ToString());
				foreach (string line in text.Split('\n')) lines.Enqueue(line);
			}
			return lines.Count > 0 ? lines.Dequeue() : null;
		}
	}

	public static string Run(params object[] steps)
	{
		var output = new StringWriter();
		Program.Run(new Script(steps, output), output);
		return output.ToString();
	}

	/// <summary>What the example printed, checked for exceptions on the way.</summary>
	public static string Clean(params object[] steps)
	{
		string output = Run(steps);
		Assert.DoesNotContain("Exception", output);
		return output;
	}
}
