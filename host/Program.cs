using System;
using System.Collections.Generic;
using System.IO;

// dotnet run --project host -- SCRIPT   (the script comes from standard input without an argument)
public static class Program
{
	public static void Main(string[] args)
	{
		ScriptPlayer player = new ScriptPlayer(Console.Out);
		player.Start();
		player.RunScript(args.Length > 0 ? File.ReadLines(args[0]) : StandardInput());
	}

	private static IEnumerable<string> StandardInput()
	{
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			yield return line;
		}
	}
}
