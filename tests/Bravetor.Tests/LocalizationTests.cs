using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Bravetor.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// Texts by key with their fallbacks, the language from the device or the
	/// saved choice, the Thai fonts; the debug panel of the first scene (only with showDebugMode in
	/// AutomatizerData), whose language page reloads the translations and refreshes the UILocalization texts.
	/// </summary>
	[Collection("engine")]
	public class LocalizationTests : EngineTest
	{
		private readonly string resources;
		private readonly StringWriter typed = new StringWriter();
		private readonly Commands commands;

		public LocalizationTests()
		{
			BackendFixture.Point();
			commands = new Commands(typed);
			resources = Path.Combine(DataDir, "Resources");
		}

		public override void Dispose()
		{
			Environment.SetEnvironmentVariable("BRAVETOR_RESOURCES", null);
			BackendFixture.Server.ConfigOverride = null;
			DebugMode.instance = null;
			base.Dispose();
		}

		/// <summary>The app's Resources with AutomatizerData's showDebugMode on, as a debug build carries them.</summary>
		private void DebugBuild()
		{
			string from = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(resources, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			string data = Path.Combine(resources, "AutomatizerData.json");
			File.WriteAllText(data, File.ReadAllText(data).Replace("\"showDebugMode\": false", "\"showDebugMode\": true"));
			Environment.SetEnvironmentVariable("BRAVETOR_RESOURCES", resources);
		}

		private void Type(params string[] lines)
		{
			foreach (string line in lines)
				commands.Enqueue(line);
			Assert.True(Until(() => { commands.Step(); return commands.Idle; }), typed.ToString());
		}

		private static void Launch()
		{
			FreshProcess();
			FirstScene.Build();
			Assert.True(Until(() => SceneManager.GetActiveScene().name != FirstScene.Name), "start");
		}

		[Fact]
		public void DebugPanelChangesTheLanguageAndRefreshesTexts()
		{
			DebugBuild();
			Launch();
			Text label = new GameObject("Apple").AddComponent<Text>();
			label.gameObject.AddComponent<UILocalization>().key = "parentalControl.imageOption.option.apple";
			EngineLoop.Frame();
			Assert.Equal("apple", label.text);

			Type("tap DebugMode/Debug");
			Assert.True(DebugMode.instance.debugParent.enabled);
			Assert.Equal("Local", DebugMode.instance.environmentText.text);
			Assert.Equal("User Subscribed: False", GameObject.Find("Profile/Subscribed").GetComponent<Text>().text);

			Type("tap Localization Tab", "type Localization/IsoCode es", "tap Localization/Change Language");
			Assert.True(Until(() => label.text == "manzana"), typed.ToString());

			Type("tap App Tab", "tap App/Show Console", "tap App/Delete Player Data", "tap DebugMode/Debug");
			Assert.True(Reporter.instance.show);
			Assert.False(PlayerPrefs.HasKey("LAST_APP_VERSION"));
			Assert.False(DebugMode.instance.debugParent.enabled);
		}

		[Fact]
		public void NoDebugPanelWithoutShowDebugMode()
		{
			Launch();
			Assert.Null(GameObject.Find("DebugMode"));
			Assert.Null(DebugMode.instance);
		}

		/// <summary>The saved choice wins over the device language; a changed device language is noticed; Thai gets its fonts.</summary>
		[Fact]
		public void LanguageFromDeviceOrSavedChoiceAndThaiFonts()
		{
			Launch();
			Assert.Equal(Locale.GetLanguage(), Localization.appLocale);
			Assert.Equal("GothamRnd-Light", Localization.normalFont.name);

			Localization.SetLocale("th");
			PlayerPrefs.SetString("LAST_DEVICE_ISO", "xx");
			PlayerPrefs.Save();
			FreshProcess();
			FirstScene.Build();
			EngineLoop.Frame();
			// The fonts are chosen at Start from the saved "th"; the English file downloaded in the same
			// frame may already have replaced the locale.
			Assert.True(Localization.HasDeviceISOChanged());
			Assert.Equal("Garuda", Localization.normalFont.name);
			Assert.Equal("Garuda-Bold", Localization.boldFont.name);
			// There is no Thai file on the server: the English one is downloaded and its locale saved.
			Assert.True(Until(() => SceneManager.GetActiveScene().name != FirstScene.Name));
			Assert.Equal("en", Localization.appLocale);
			Assert.Equal("en", PlayerPrefs.GetString("LOCALIZATION_ISO"));
		}

		/// <summary>
		/// An experiment's texts (for the app's language) come first; a product text missing for its product
		/// falls back to product.default; a missing key gives nothing.
		/// </summary>
		[Fact]
		public void TextsByKeyWithExperimentAndProductFallback()
		{
			BackendFixture.Server.ConfigOverride = c => c["experiments"] = new JsonObject { ["Texts"] = new JsonObject
			{
				["enabled"] = true, ["eid"] = "5", ["platform"] = new JsonArray(),
				["cohorts"] = new JsonArray(Enumerable.Range('A', 26).Select(l => (JsonNode)((char)l).ToString()).ToArray()),
				["texts"] = new JsonObject { ["en"] = new JsonObject { ["product.default.title"] = "Try premium" } }
			} };
			Launch();
			Assert.Equal("Try premium", Localization.GetText("product.default.title"));
			Assert.Equal("Go premium", Localization.GetText("product.monthly.paywall.title"));
			Assert.Equal("Not now", Localization.GetText("product.weekly.freeButton"));
			Assert.True(Localization.HasText("product.weekly.freeButton"));
			Assert.False(Localization.HasText("nothing.here"));
			Assert.True(string.IsNullOrEmpty(Localization.GetText("nothing.here")));
		}
	}
}
