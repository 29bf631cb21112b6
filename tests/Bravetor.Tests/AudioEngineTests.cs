using System.IO;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;
using Xunit;

namespace Bravetor.Tests
{
	/// <summary>
	/// The audio engine as the lessons use it (clips from the voices and sounds bundles the
	/// loading screen hands over), and the voice language chosen on the first run.
	/// </summary>
	[Collection("engine")]
	public class AudioEngineTests : EngineTest
	{
		public AudioEngineTests()
		{
			// One empty file is loaded as a single bundle and set as both the voices and the
			// sounds bundle, so these tests play every clip from it.
			string file = Path.Combine(DataDir, "audio.bundle");
			File.WriteAllText(file, string.Empty);
			AssetBundle bundle = AssetBundle.LoadFromFile(file);
			AudioEngine.instance.bundleVoices = bundle;
			AudioEngine.instance.bundleSounds = bundle;
		}

		[Fact]
		public void AVoiceDucksSoundsAndLowerVoicesUntilItEnds()
		{
			Audio music = AudioEngine.Sound("Game/Music").Loop(true).Play();
			// Playing a looping sound that is already playing returns the instance that is playing
			// instead of starting a second one.
			Assert.Same(music, AudioEngine.Sound("Game/Music").Loop(true).Play());
			Audio voice = AudioEngine.Voice("Other/95").Play();
			Audio low = AudioEngine.Voice("Other/7").SetPriority(5).Play();
			// The voice played at the default priority holds the engine's maximum priority, so the
			// voice set to priority 5 stays held down at 0.25 volume.
			Assert.Equal(AudioEngine.MAX_PRIORITY, AudioEngine.instance.currentPriority);
			Assert.Equal(0.25f, low.settings.source.volume, 2);
			// After 0.6 s the music is also down at 0.25, and playing the speaking voice again
			// returns the same instance.
			EngineLoop.RunFor(0.6f);
			Assert.Equal(0.25f, music.settings.source.volume, 2);
			Assert.Same(voice, AudioEngine.Voice("Other/95").Play());

			// The voice's one-second clip ends: the priority is released and the music comes back up.
			EngineLoop.RunFor(1f);
			Assert.Null(AudioEngine.GetVoice("Other/95"));
			Assert.Equal(0, AudioEngine.instance.currentPriority);
			Assert.Equal(0.75f, music.settings.source.volume, 2);
		}

		[Fact]
		public void AVoiceOfTheSamePriorityStopsTheOneSpeaking()
		{
			AudioEngine.Voice("Other/95").Play();
			AudioEngine.Voice("Other/96").Play();
			// One frame lets a second voice of equal priority replace the first one.
			EngineLoop.Frame();
			Assert.Null(AudioEngine.GetVoice("Other/95"));
			Assert.NotNull(AudioEngine.GetVoice("Other/96"));
			AudioEngine.StopAllVoices();
			Assert.Empty(AudioEngine.instance.voicesPlaying);
			Assert.Equal(0, AudioEngine.instance.currentPriority);
		}

		[Fact]
		public void AVoicePausedOnItsOwnKeepsItsClipAndItsDelayUntilResumed()
		{
			Audio voice = AudioEngine.Voice("Other/95").Play();
			AudioEngine.PauseVoice("Other/95");
			EngineLoop.RunFor(2f);
			Assert.Same(voice, AudioEngine.GetVoice("Other/95"));
			AudioEngine.ResumeVoice("Other/95");
			Assert.True(voice.settings.source.isPlaying);
			EngineLoop.RunFor(1.1f);
			Assert.Null(AudioEngine.GetVoice("Other/95"));

			// Paused in its delay, a sequence's voice starts only its delay after the resume.
			AudioEngine.VoiceSequence("Ask").Add(AudioEngine.Voice("Other/96"), 1f).Play();
			AudioEngine.PauseVoice("Other/96");
			EngineLoop.RunFor(2f);
			Assert.False(AudioEngine.GetVoice("Other/96").settings.source.isPlaying);
			AudioEngine.ResumeVoice("Other/96");
			EngineLoop.RunFor(1.1f);
			Assert.True(AudioEngine.GetVoice("Other/96").settings.source.isPlaying);
		}

		[Fact]
		public void AVoiceSequencePlayedAgainGoesOnFromTheVoiceItIsAt()
		{
			AudioSequence sequence = AudioEngine.VoiceSequence("G1").Add(AudioEngine.Voice("Other/1"))
				.Add(AudioEngine.Voice("Other/2")).Add(AudioEngine.Voice("Other/3"));
			sequence.Play();
			EngineLoop.RunFor(1.1f);
			Assert.NotNull(AudioEngine.GetVoice("Other/2"));
			// Playing the sequence again returns the same sequence and continues from Other/2, so
			// Other/3 is playing one second later.
			Assert.Same(sequence, sequence.Play());
			EngineLoop.RunFor(1f);
			Assert.NotNull(AudioEngine.GetVoice("Other/3"));
		}

		[Fact]
		public void TheFirstRunAsksTheLanguageAndLaterRunsKeepTheChoice()
		{
			new GameObject("Voices").AddComponent<Voices>();
			EngineLoop.Frame();
			Assert.NotNull(GameObject.Find("SelectLanguagePopUp(Clone)"));
			Voices.setLang(Voices.VoicesLang.spanish);

			EngineLoop.Reset();
			// Reset keeps this static, so it is set to "en" here. The "es" asserted below can then
			// only come from the choice stored on the first run.
			Voices.lang = "en";
			new GameObject("Voices").AddComponent<Voices>();
			EngineLoop.Frame();
			Assert.Null(GameObject.Find("SelectLanguagePopUp(Clone)"));
			Assert.Equal("es", Voices.lang);
		}
	}
}
