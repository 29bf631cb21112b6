/*
 * Checks that a Text with a VersionReader beside it, after one engine frame, shows the compilation
 * number in parentheses followed by the version.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	[Collection("engine")]
	public class AppShellTests : EngineTest
	{
		[Fact]
		public void VersionLabelShowsCompilationAndVersion()
		{
			ContextAPI.compilationNumber = "42";
			ContextAPI.versionCode = "3.1.0";
			var go = new GameObject("Version");
			var text = go.AddComponent<Text>();
			go.AddComponent<VersionReader>();
			// The label is checked only after this frame has run.
			EngineLoop.Frame();
			Assert.Equal("(42)3.1.0", text.text);
		}
	}
}
