// Reads commands from standard input, one a line, and prints what they show (see Host.Do).
using System;

public static class Program
{
	public static void Main()
	{
		Host.Start(Environment.GetEnvironmentVariable("HOST_DATA") ?? "prefs");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string output = Host.Do(line);
			if (output != "")
			{
				Console.WriteLine(output);
			}
		}
		Host.Do("quit");
	}
}
