// Stand-in for Unity's UnityEngine.SystemInfo (engine not available here).
// The device id is made once and kept in a file under the data root (BRAVETOR_DATA), so it stays the same
// across runs; the model can be set with the environment variable BRAVETOR_DEVICE_MODEL.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.DataRoot, "device-id.txt");
				try
				{
					if (File.Exists(path))
					{
						string id = File.ReadAllText(path).Trim();
						if (id.Length > 0)
							return id;
					}
					Directory.CreateDirectory(Application.DataRoot);
					string fresh = Guid.NewGuid().ToString("N");
					File.WriteAllText(path, fresh);
					return fresh;
				}
				catch (IOException)
				{
					return "00000000000000000000000000000000";
				}
			}
		}

		public static string deviceModel
		{
			get
			{
				string m = Environment.GetEnvironmentVariable("BRAVETOR_DEVICE_MODEL");
				return string.IsNullOrEmpty(m) ? "Bravetor stand-in device" : m;
			}
		}

		public static string deviceName
		{
			get { return Environment.MachineName; }
		}

		public static DeviceType deviceType
		{
			get { return DeviceType.Handheld; }
		}
	}
}
