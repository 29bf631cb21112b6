/*
 * Plays spoken voice lines for a lesson, choosing clip paths by the current animal, the chosen
 * instrument, or a random number. TakeVars copies currentAnimal and instrument from
 * SI1Controller.instance. Start calls it once, so later changes on the controller need another
 * TakeVars call. Most methods return the played clip's length so callers can wait that long. The
 * animal switches cover only Cowy, Lisa and Billy; any other animal gives 0 or a null clip. A
 * static instance is set in Awake and cleared in OnDestroy.
 */
namespace Belsadex.Bravetor.Lessons.L2
{
	using UnityEngine;
	public class SI1Voices : MonoBehaviour
	{
		public static SI1Voices instance;
		Character animal;
		/// <summary>
		/// This default holds until TakeVars copies the controller's instrument.
		/// </summary>
		Belsadex.Bravetor.Lessons.SI.ESI1Instrument instrument = Belsadex.Bravetor.Lessons.SI.ESI1Instrument.flauta;
		/// <summary>
		/// Filled by wantInstrumentVoiceG3Part3Length, which must run before
		/// wantInstrumentVoiceG3Part3 plays it.
		/// </summary>
		string part3Audio = string.Empty;
		public float _spaceBetweenSounds = 0.2f;
		void Awake()
		{
			instance = this;
		}
		
		public void TakeVars()
		{
			animal = SI1Controller.instance.currentAnimal;
			instrument = SI1Controller.instance.instrument;
		}
		public void Start()
		{
			this.TakeVars();
		}
		/// <summary>
		/// Plays the .wav intro at very high priority, then invokes the callback after a delay
		/// equal to the sound's length.
		/// </summary>
		public void introVoice(SimpleFunction callback) {
			UtilSound.GameSound gs;
			AudioClip ac = getIntroVoiceClip();
			gs = new UtilSound.GameSound(new AudioClip[] {ac}, SoundPriority.eVeryHighPriority, 1f);
			UtilSound.instance.playSound(gs);
			StartCoroutine(Common.functionWithDelay(callback, gs.length));
		}
		AudioClip getIntroVoiceClip() {
			AudioClip result = null;
			switch (animal) {
			case Character.Cowy:
				result = Voices.loadVoice ("Other/7", ".wav");
				break;
			case Character.Lisa:
				result = Voices.loadVoice ("Other/8", ".wav");
				break;
			case Character.Billy:
				result = Voices.loadVoice ("Other/9", ".wav");
				break;
			}
			return result;
		}
		/// <summary>
		/// Uses the same paths as getIntroVoiceClip but in .mp3 format, with no callback.
		/// </summary>
		public void animalIntroVoice()
		{
			AudioClip ac = null;
			switch (animal) {
			case Character.Cowy:
				ac = Voices.loadVoice ("Other/7", ".mp3");
				break;
			case Character.Lisa:
				ac = Voices.loadVoice ("Other/8", ".mp3");
				break;
			case Character.Billy:
				ac = Voices.loadVoice ("Other/9", ".mp3");
				break;
			}
			UtilSound.instance.playSound(ac, 2, 1f);
		}
		
		public float wantInstrumentVoiceG1Part1() 
		{
			
			// The integer Random.Range excludes its maximum, so rnd is 1 or 2 and each set of
			// lines has an even chance.
			int rnd = Random.Range(1, 3);
			if (rnd == 1) {
				switch (animal) {
				case Character.Cowy:
					return UtilSound.PlayVoice ("G1/1", 8, ".mp3").length;
				case Character.Lisa:
					return UtilSound.PlayVoice ("G1/2", 8, ".mp3").length;
				case Character.Billy:
					return UtilSound.PlayVoice ("G1/3", 8, ".mp3").length;
				}
			}else {
				switch (animal) {
				case Character.Cowy:
					return UtilSound.PlayVoice ("G1/6", 8, ".mp3").length;
				case Character.Lisa:
					return UtilSound.PlayVoice ("G1/7", 8, ".mp3").length;
				case Character.Billy:
					return UtilSound.PlayVoice ("G1/8", 8, ".mp3").length;
				}
			}
			return 0;
		}
		public float wantInstrumentVoiceG2Part1() 
		{
			switch (animal) {
			case Character.Cowy:
				return UtilSound.PlayVoice("G2/11", 8, ".mp3").length;
			case Character.Lisa:
				
				return UtilSound.PlayVoice("G2/12", 8, ".mp3").length;
			case Character.Billy:
				
				return UtilSound.PlayVoice("G2/13", 8, ".mp3").length;
			}
			return 0;
		}
		public float wantInstrumentVoiceG3Part1()
		{
			switch (animal) {
			case Character.Cowy:
				
				return UtilSound.PlayVoice("G3/72", 8, ".mp3").length;
			case Character.Lisa:
				
				return UtilSound.PlayVoice("G3/73", 8, ".mp3").length;
			case Character.Billy:
				
				return UtilSound.PlayVoice("G3/74", 8, ".mp3").length;
			}
			return 0;
		}
		/// <summary>
		/// This plays without returning a length, so the caller cannot time against it.
		/// </summary>
		public void wantInstrumentVoiceG3Part1_2()
		{
			UtilSound.PlayVoice ("G3/89", 8, ".mp3");
		}
		
		public void wantInstrumentVoicePart2()
		{
			switch (instrument) {
			case Belsadex.Bravetor.Lessons.SI.ESI1Instrument.flauta:
				UtilSound.PlayVoice ("Topics/Flute", 8, ".wav");
				break;
			case Belsadex.Bravetor.Lessons.SI.ESI1Instrument.guitarra:
				UtilSound.PlayVoice ("Topics/Guitar", 8, ".wav");
				break;
			case Belsadex.Bravetor.Lessons.SI.ESI1Instrument.bateria:
				UtilSound.PlayVoice ("Topics/Drum", 8, ".wav");
				break;
			case Belsadex.Bravetor.Lessons.SI.ESI1Instrument.violin:
				UtilSound.PlayVoice ("Topics/Violin", 8, ".wav");
				break;
			case Belsadex.Bravetor.Lessons.SI.ESI1Instrument.piano:
				UtilSound.PlayVoice ("Topics/Piano", 8, ".wav");
				break;
			}
		}
		public void wantInstrumentVoiceG3Part3()
		{
			UtilSound.PlayVoice (part3Audio, 8, ".wav");
		}
		public float wantInstrumentVoiceG3Part3Length()
		{
			// rnd is 1 to 3, so every case sets the path. This only measures the clip; it does not
			// play it.
			int rnd = Random.Range(1, 4);
			switch (rnd) {
			case 1:
				part3Audio = "G3/17";
				break;
			case 2:
				part3Audio = "G3/18";
				break;
			case 3:
				part3Audio = "G3/19";
				break;
			}
			return UtilSound.getAudioLength(part3Audio, ".wav");
		}
		
		public float playWrongVoice()
		{
			
			// With rnd 1 the line FA1/1 plays for any animal. Otherwise Cowy and Lisa hear FA1/2
			// and all other animals FA1/3.
			int rnd = Random.Range(1, 3);
			if (rnd == 1) {
				return UtilSound.PlayVoice ("FA1/1", 10, ".wav").length; 
			}else if (animal == Character.Cowy || animal == Character.Lisa) {
				return UtilSound.PlayVoice ("FA1/2", 10, ".wav").length;
			}else {
				return UtilSound.PlayVoice ("FA1/3", 10, ".wav").length;
			}
		}
		
		public float playCheerUpVoice()
		{
			// rnd is 1 to 4, picking CU1/1 through CU1/4.
			int rnd = Random.Range(1, 5);
			AudioClip ac = UtilSound.PlayVoice ("CU1/" + rnd, 10, ".wav");
			return ac.length;
		}
		
		public float correctVoice()
		{
			// rnd is 1 to 4, so one case always matches. Each clip has its own fixed format.
			int rnd =Random.Range(1,5);
			AudioClip ac = null;
			switch (rnd) {
			case 1:
				ac = UtilSound.PlayVoice ("CO1/1", 10, ".mp3");
				break;
			case 2:
				ac = UtilSound.PlayVoice ("CO1/3", 10, ".mp3");
				break;
			case 3:
				ac = UtilSound.PlayVoice ("CO1/4", 10, ".wav");
				break;
			case 4:
				ac = UtilSound.PlayVoice ("CO1/6", 10, ".wav");
				break;
			}
			return ac.length;

		}
		
		public float finalCorrect() {
			
			// The two closing lines have an even chance and are stored in different formats.
			int rnd =Random.Range(1,3);
			if (rnd == 1) {
				return UtilSound.PlayVoice ("CO1/9", 10, ".wav").length;
			}else {
				return UtilSound.PlayVoice ("CO1/10", 10, ".mp3").length;
			}
		}

		void OnDestroy()
		{
			instance = null;
		}
	}
}
