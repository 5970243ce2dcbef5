using System;
using System.Collections.Generic;
using System.IO;

// dotnet run --project host -- [--development] SCRIPT   (the script comes from standard input without a file;
// --development starts a development build)
public static class Program
{
	private const string DevelopmentOption = "--development";

	public static void Main(string[] args)
	{
		bool development = args.Length > 0 && args[0] == DevelopmentOption;
		int scriptIndex = development ? 1 : 0;
		ScriptPlayer player = new ScriptPlayer(Console.Out, development);
		player.Start();
		player.RunScript(args.Length > scriptIndex ? File.ReadLines(args[scriptIndex]) : StandardInput());
	}

	private static IEnumerable<string> StandardInput()
	{
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			yield return line;
		}
	}
}
