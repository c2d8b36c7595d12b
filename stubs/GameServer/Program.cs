// Stand-in for the game server: the console program. `dotnet run --project stubs/GameServer -- --port N`
// listens on 127.0.0.1:N (default Settings.Port) until Enter is pressed or the process ends.
// --version-recommended V / --version-forced V: the versions each login answers (a newer one shows the update prompt);
// --switch host:port: each player is ordered to that server (3510) once logged in.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = Settings.Port;
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
			}
			Server server = new Server(port);
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] == "--version-recommended") server.VersionRecommended = args[i + 1];
				if (args[i] == "--version-forced") server.VersionForced = args[i + 1];
				if (args[i] == "--switch") server.SwitchTo = args[i + 1];
			}
			server.Start();
			Console.WriteLine("listening on 127.0.0.1:" + server.Port);
			if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite);
			Console.ReadLine();
			server.Stop();
		}
	}
}
