/*
 * Builds AudioEngine setups for this lesson's prompts and feedback. Awake registers the static
 * instance, takes the HAS2Controller on the same GameObject and fills three lookups: name clips
 * for each animal, "animal is" clips for each of three games, and eight topic clips chosen by the
 * controller's numWorld. The asking methods combine these lookups with the controller's current
 * animal type and hide position to build clip paths. Most methods return an AudioSetup for the
 * caller to play, while playSecondaryVoice plays at once.
 */
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;
namespace Belsadex.Bravetor.Lessons
{
	public class HAS2Voices : MonoBehaviour
	{
		private const float TIME_OUT = 5f;
		/// <summary>
		/// Passed to SetPriority for every secondary voice started by playSecondaryVoice.
		/// </summary>
		public const int SECONDARY_VOICE_PRIORITY = 100;
		public HAS2Controller _gameController;
		/// <summary>
		/// Set in Awake and cleared in OnDestroy. A second instance overwrites it, and destroying
		/// either one clears it.
		/// </summary>
		public static HAS2Voices instance;
		/// <summary>
		/// Indexed 0 to 2, matching the G1, G2 and G3 folders used by askingVoiceG1Part1 to
		/// askingVoiceG3Part1.
		/// </summary>
		public Dictionary<EAnimalsHAS2, string>[] dicAnimalIsClip;
		public Dictionary<EAnimalsHAS2, string> dicAnimalClip;
		private string[] hiddenClips;
        public HAS2Voices ()
        {
        }

		private void Awake()
		{
			HAS2Voices.instance = this;
			// numWorld is read later in this same Awake, so the controller must be on this
			// GameObject with numWorld already set.
			this._gameController = base.GetComponent<HAS2Controller>();
			this.dicAnimalClip = new Dictionary<EAnimalsHAS2, string>
			{
				{
					EAnimalsHAS2.billy,
					"25"
				},
				{
					EAnimalsHAS2.lisa,
					"26"
				},
				{
					EAnimalsHAS2.elliot,
					"27"
				},
				{
					EAnimalsHAS2.bobby,
					"28"
				},
				{
					EAnimalsHAS2.cowy,
					"29"
				}
			};
			this.dicAnimalIsClip = new Dictionary<EAnimalsHAS2, string>[3];
			this.dicAnimalIsClip[0] = new Dictionary<EAnimalsHAS2, string>
			{
				{
					EAnimalsHAS2.billy,
					"13"
				},
				{
					EAnimalsHAS2.lisa,
					"12"
				},
				{
					EAnimalsHAS2.elliot,
					"14"
				},
				{
					EAnimalsHAS2.bobby,
					"15"
				},
				{
					EAnimalsHAS2.cowy,
					"11"
				}
			};
			this.dicAnimalIsClip[1] = new Dictionary<EAnimalsHAS2, string>
			{
				{
					EAnimalsHAS2.billy,
					"17"
				},
				{
					EAnimalsHAS2.lisa,
					"18"
				},
				{
					EAnimalsHAS2.elliot,
					"20"
				},
				{
					EAnimalsHAS2.bobby,
					"21"
				},
				{
					EAnimalsHAS2.cowy,
					"19"
				}
			};
			this.dicAnimalIsClip[2] = new Dictionary<EAnimalsHAS2, string>
			{
				{
					EAnimalsHAS2.billy,
					"95"
				},
				{
					EAnimalsHAS2.lisa,
					"96"
				},
				{
					EAnimalsHAS2.elliot,
					"98"
				},
				{
					EAnimalsHAS2.bobby,
					"99"
				},
				{
					EAnimalsHAS2.cowy,
					"97"
				}
			};
			// There is no default branch: a world other than 0 to 3 leaves hiddenClips null, and
			// askingVoicePart2 then throws.
			switch (this._gameController.numWorld)
			{
			case 0:
				this.hiddenClips = new string[]
				{
					"51",
					"52",
					"53",
					"54",
					"55",
					"56",
					"57",
					"58"
				};
				break;
			case 1:
				this.hiddenClips = new string[]
				{
					"77",
					"78",
					"79",
					"80",
					"81",
					"82",
					"83",
					"84"
				};
				break;
			case 2:
				this.hiddenClips = new string[]
				{
					"101",
					"102",
					"103",
					"104",
					"105",
					"106",
					"107",
					"108"
				};
				break;
			case 3:
				this.hiddenClips = new string[]
				{
					"123",
					"124",
					"125",
					"126",
					"127",
					"128",
					"129",
					"130"
				};
				break;
			}
		}
		public AudioSetup whereIs()
		{
			return AudioEngine.Voice("Other/WhereIs/11", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
		}
		public AudioSetup animalName()
		{
			// Looking up an animal type with no entry in dicAnimalClip throws
			// KeyNotFoundException.
			return AudioEngine.Voice("Other/Names/" + this.dicAnimalClip[this._gameController.getCurrentAnimalType], string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
		}
		public AudioSetup askingVoiceG1Part1()
		{
			return AudioEngine.Voice("G1/" + this.dicAnimalIsClip[0][this._gameController.getCurrentAnimalType], string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
		}
		public AudioSetup askingVoiceG2Part1()
		{
			return AudioEngine.Voice("G2/" + this.dicAnimalIsClip[1][this._gameController.getCurrentAnimalType], string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
		}
		public AudioSetup askingVoiceG3Part1()
		{
			return AudioEngine.Voice("G3/" + this.dicAnimalIsClip[2][this._gameController.getCurrentAnimalType], string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
		}
		public AudioSetup askingVoicePart2()
		{
			// _hidePosition is 1-based and must be from 1 to 8. For example, in world 1 hide
			// position 3 reads index 2 and plays "Topics/79".
			return AudioEngine.Voice("Topics/" + this.hiddenClips[this._gameController.getCurrentAnimal._hidePosition - 1], string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
		}
		public AudioSetup askingVoiceG3Part3()
		{
			return AudioEngine.Voice("G3/17", string.Empty, string.Empty);
		}
		public AudioSetup bell()
		{
			return AudioEngine.Sound("Ting", string.Empty, string.Empty).SetFromBundle(false);
		}
		public AudioSetup successVoice(int timesRight, EAnimalsHAS2 animal)
		{
			// Exactly 5 correct answers overrides the per-animal clip. Billy, bobby and elliot
			// share CO1/15, lisa and cowy share CO1/15b, and any other value gets CO1/14.
			if (timesRight == 5)
			{
				return AudioEngine.Voice("CO1/9", string.Empty, string.Empty);
			}
			switch (animal)
			{
			case EAnimalsHAS2.billy:
				return AudioEngine.Voice("CO1/15", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
			case EAnimalsHAS2.bobby:
				return AudioEngine.Voice("CO1/15", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
			case EAnimalsHAS2.elliot:
				return AudioEngine.Voice("CO1/15", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
			case EAnimalsHAS2.lisa:
				return AudioEngine.Voice("CO1/15b", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
			case EAnimalsHAS2.cowy:
				return AudioEngine.Voice("CO1/15b", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
			default:
				return AudioEngine.Voice("CO1/14", string.Empty, string.Empty).SetFormat(AudioFormat.mp3);
			}
		}
		public AudioSetup incorrectVoice()
		{
			return AudioEngine.Voice("FA1/1", string.Empty, string.Empty);
		}
		public AudioSetup cheerUpVoice()
		{
			// The int Range excludes its upper bound, so pick is 0 or 1. That gives CU1/1 or CU1/3
			// with equal odds.
			int pick = UnityEngine.Random.Range(0, 2);
			string clip = (pick != 0) ? "3" : "1";
			return AudioEngine.Voice("CU1/" + clip, string.Empty, string.Empty);
		}
		public void playSecondaryVoice(string name, string format = ".wav", bool interruptPrevious = false)
		{
			// All three click-voice methods build the same "Other/Click/" id, so a name passed
			// here must match the one given to stopSoundCount.
			string audioId = "Other/Click/" + name;
			// The format string goes to SetFormat. The setup is played immediately instead of
			// being returned.
			AudioEngine.Voice(audioId, string.Empty, string.Empty).SetPriority(HAS2Voices.SECONDARY_VOICE_PRIORITY).SetFormat(format).Play(false);
		}
		public void stopSoundCount(string name, string format = ".wav")
		{
			string audioId = "Other/Click/" + name;
			AudioEngine.StopSound(audioId);
		}
		public float getPlaySecondaryVoice(string name, string format = ".wav")
		{
			// Builds the same setup as playSecondaryVoice but only returns its length, without
			// playing it.
			return AudioEngine.Voice("Other/Click/" + name, string.Empty, string.Empty).SetFormat(format).GetLength();
		}
		private void OnDestroy()
		{
			HAS2Voices.instance = null;
		}
	}
}
