/*
 * Test helpers that fill the first InputField found in the scene with either a unique random
 * address or a fixed test address. They can also toggle ParentalControl test mode.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.UI;

public class DebugTest : MonoBehaviour {
   public GameObject generateRandomEmail;

   public void OnRandomEmailGeneration () {
      // InputField here is the Belsadex.Bravetor.Core.UI type from the using directive.
      var emailInput = GameObject.FindObjectOfType<InputField> ();
      var randomEmail = System.Guid.NewGuid ().ToString ();
      if (emailInput != null) {
         emailInput.text = randomEmail + "@testmail.example";
         // Invoking onEndEdit runs the field's end-of-edit handlers as if the user had typed the
         // address.
         emailInput.onEndEdit.Invoke (emailInput.text);
      }
   }

   public void OnFillTestEmail () {
      var emailInput = GameObject.FindObjectOfType<InputField> ();
      if (emailInput != null) {
         emailInput.text = "qa.tester@testmail.example";
         emailInput.onEndEdit.Invoke (emailInput.text);
      }
   }

   public void ToggleTestMode () {
      ParentalControl.TestMode = !ParentalControl.TestMode;
   }
}
