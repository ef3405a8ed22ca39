// The start: the host of the game's scenes. Usage: Example SERVER_URL [--prefs FILE] [--fb USER_ID]
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SERVER_URL [--prefs FILE] [--fb USER_ID]");
			return 2;
		}
		string prefs = null, fbUser = "";
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--fb") fbUser = args[i + 1];
		}
		Host host = new Host(args[0], prefs, fbUser, Console.WriteLine);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
			host.Execute(line);
		return 0;
	}
}
