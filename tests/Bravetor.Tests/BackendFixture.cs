namespace Bravetor.Tests
{
	/// <summary>
	/// One backend stand-in for the whole test run, started on a free port at first use. RalrezoAPI
	/// builds its URLs once per process, so every test talks to this one server; Point() aims Config
	/// at it (call it again after AutomatizerInit, which sets Config from the asset).
	/// </summary>
	public static class BackendFixture
	{
		private static Backend.Server server;

		public static Backend.Server Server
		{
			get
			{
				lock (typeof(BackendFixture))
				{
					if (server == null)
					{
						server = new Backend.Server(0);
						server.Start();
						Point();
						// Freezes RalrezoAPI's URLs on this server.
						string unused = RalrezoAPI.MONKIAPIDOMAIN;
					}
					return server;
				}
			}
		}

		public static void Point()
		{
			Config.SetEnvironmentMode(Config.EnvironmentMode.Local);
			Config.SetIPAddressLocalAPI("127.0.0.1:" + Server.Port);
		}
	}
}
