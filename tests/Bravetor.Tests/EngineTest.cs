using System;
using System.IO;
using UnityEngine;

namespace Bravetor.Tests
{
	/// <summary>Base for tests that drive the engine stand-in: a fresh engine and a fresh data folder for each test.</summary>
	public abstract class EngineTest : IDisposable
	{
		protected readonly string DataDir;

		protected EngineTest()
		{
			DataDir = Path.Combine(Path.GetTempPath(), "bravetor-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataDir);
			Environment.SetEnvironmentVariable("BRAVETOR_DATA", DataDir);
			EngineLoop.EchoLog = false;
			EngineLoop.Reset();
		}

		public virtual void Dispose()
		{
			EngineLoop.Reset();
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}
	}
}
