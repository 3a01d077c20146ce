using System;

/// <summary>
/// Starts the game on the headless engine and reads commands from standard input, typed or piped;
/// the end of the input quits as the quit command does.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host host = new Host(Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!host.Execute(line))
				return;
		}
		host.Execute("quit");
	}
}
