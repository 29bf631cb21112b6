// Stand-in for the app's own server (RalrezoAPI backend), which can't be had here.
using System;
using System.Threading;

namespace Backend
{
	/// <summary>
	/// Console entry: dotnet run --project stubs/Backend [port] (default 5080). Runs until Ctrl+C.
	/// </summary>
	public static class Program
	{
		public const int DefaultPort = 5080;

		public static int Main(string[] args) {
			int port = DefaultPort;
			if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535)) {
				Console.Error.WriteLine("usage: Backend [port]   (default " + DefaultPort + ", 0 = any free port)");
				return 2;
			}

			Server server = new Server(port);
			server.Log = delegate (string line) { Console.WriteLine(line); };
			server.Start();
			Console.WriteLine("Backend listening on http://127.0.0.1:" + server.Port + "/");

			ManualResetEvent done = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e) {
				e.Cancel = true;
				done.Set();
			};
			AppDomain.CurrentDomain.ProcessExit += delegate { done.Set(); };
			done.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
