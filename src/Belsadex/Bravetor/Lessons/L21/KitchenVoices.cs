/*
 * Plays the kitchen lesson's spoken lines through AudioEngine, choosing clip paths from state held
 * by KitchenController: remaining objectives, gender, animal, wanted food and cooking type. Most
 * methods play a clip and return its length. The Part2 and Part3 lines come in pairs: one method
 * plays the clip, and the other only reads its length.
 */
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;
using Belsadex.Bravetor.Lessons.L21;
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L21
{
public class KitchenVoices : MonoBehaviour
{
    public KitchenController Controller;

    private void Awake() {
        // Registers itself on the controller as soon as this component loads. Controller must be
        // assigned, or this dereference throws.
        Controller.Voices = this;
    }

    public void SelectedFood(string food) {
        AudioEngine.Voice("Topics/" + food).SetFormat(AudioFormat.mp3).Play();
    }

    public float Right() {
        // When no objectives remain, one of two closing lines is picked with even odds: CO1/9 as
        // wav or CO1/10 as mp3.
        if (Controller.RemainingObjectives <= 0) {
            if (Random.value > 0.5f)
                return AudioEngine.Voice("CO1/9").SetFormat(AudioFormat.wav).Play().GetLength();
            else
                return AudioEngine.Voice("CO1/10").SetFormat(AudioFormat.mp3).Play().GetLength();
        }
        else {
            // Integer Random.Range excludes its upper bound, so n is 1 to 8 and one of CO1/1
            // through CO1/8 plays.
            var n = Random.Range(1, 9);
            return AudioEngine.Voice("CO1/" + n).SetFormat(AudioFormat.wav).Play().GetLength();
        }
    }

    public float Wrong() {
        // n is 0, 1 or 2, so the default branch is never reached. Cases 1 and 2 pick the clip that
        // matches the controller's gender, e.g. Female gives FA1/2 or FA1/5.
        var n = Random.Range(0, 3);
        switch (n) {
            case 0:
                return AudioEngine.Voice("FA1/1").SetFormat(AudioFormat.wav).Play().GetLength();

            case 1:
                return AudioEngine.Voice("FA1/" + ((Controller.Gender == Gender.Female) ? "2" : "3")).SetFormat(AudioFormat.wav).Play().GetLength();

            case 2:
                return AudioEngine.Voice("FA1/" + ((Controller.Gender == Gender.Female) ? "5" : "4")).SetFormat(AudioFormat.wav).Play().GetLength();

            default: return 0;
        }
    }

    public float CheerUp() {
        // n is 0 or 1, choosing CU1/1 or CU1/2 with even odds.
        var n = Random.Range(0, 2);
        return AudioEngine.Voice("CU1/" + ((n == 0) ? "1" : "2")).SetFormat(AudioFormat.wav).Play().GetLength();
    }

    public float WantFoodG1Part1() {
        // Each animal has two alternative clips, e.g. Cowy plays G1/1 when n is 0 and G1/6 when n
        // is 1. G2 and G3 below use the same numbering.
        var n = Random.Range(0, 2);
        switch (Controller.Animal) {
            case Character.Billy:
                return AudioEngine.Voice((n == 0) ? "G1/3" : "G1/8").SetFormat(AudioFormat.mp3).Play().GetLength();
            case Character.Cowy:
                return AudioEngine.Voice((n == 0) ? "G1/1" : "G1/6").SetFormat(AudioFormat.mp3).Play().GetLength();
            case Character.Elliot:
                return AudioEngine.Voice((n == 0) ? "G1/4" : "G1/9").SetFormat(AudioFormat.mp3).Play().GetLength();
            case Character.Lisa:
                return AudioEngine.Voice((n == 0) ? "G1/2" : "G1/7").SetFormat(AudioFormat.mp3).Play().GetLength();
        }
        // Reached only for an animal not listed above; nothing plays and the length is 0.
        return 0;
    }

    public float WantFoodG2Part1() {
        var n = Random.Range(0, 2);
        switch (Controller.Animal) {
            case Character.Billy:
                return AudioEngine.Voice((n == 0) ? "G2/3" : "G2/8").SetFormat(AudioFormat.wav).Play().GetLength();
            case Character.Cowy:
                return AudioEngine.Voice((n == 0) ? "G2/1" : "G2/6").SetFormat(AudioFormat.wav).Play().GetLength();
            case Character.Elliot:
                return AudioEngine.Voice((n == 0) ? "G2/4" : "G2/9").SetFormat(AudioFormat.wav).Play().GetLength();
            case Character.Lisa:
                return AudioEngine.Voice((n == 0) ? "G2/2" : "G2/7").SetFormat(AudioFormat.wav).Play().GetLength();
        }
        return 0;
    }

    public float WantFoodG3Part1() {
        var n = Random.Range(0, 2);
        switch (Controller.Animal) {
            case Character.Billy:
                return AudioEngine.Voice((n == 0) ? "G3/3" : "G3/8").SetFormat(AudioFormat.mp3).Play().GetLength();
            case Character.Cowy:
                return AudioEngine.Voice((n == 0) ? "G3/1" : "G3/6").SetFormat(AudioFormat.mp3).Play().GetLength();
            case Character.Elliot:
                return AudioEngine.Voice((n == 0) ? "G3/4" : "G3/9").SetFormat(AudioFormat.mp3).Play().GetLength();
            case Character.Lisa:
                return AudioEngine.Voice((n == 0) ? "G3/2" : "G3/7").SetFormat(AudioFormat.mp3).Play().GetLength();
        }
        return 0;
    }

    public void WantFoodPart2() {
        // Builds the same path as WantFoodPart2Length from WantedFood.Objective at call time, so
        // both refer to one clip only while the wanted food is unchanged.
        AudioEngine.Voice("Topics/" + Controller.WantedFood.Objective).SetFormat(AudioFormat.mp3).Play();
    }

    public float WantFoodPart2Length() {
        // Reads the length without calling Play.
        return AudioEngine.Voice("Topics/" + Controller.WantedFood.Objective).SetFormat(AudioFormat.mp3).GetLength();
    }

    public void WantFoodG3Part3() {
        // Fried selects G3/66; any other cook type selects G3/67.
        AudioEngine.Voice("G3/" + ((Controller.CookedType == CookType.Fried) ? "66" : "67")).SetFormat(AudioFormat.mp3).Play();
    }

    public float WantFoodG3Part3Length() {
        return AudioEngine.Voice("G3/" + ((Controller.CookedType == CookType.Fried) ? "66" : "67")).SetFormat(AudioFormat.mp3).GetLength();
    }
}
}
