/*
 * PlayMaker action that reads a value from the loaded config JSON by a dot-separated path, stores
 * it in the chosen variable and finishes at once.
 */
using System;

namespace HutongGames.PlayMaker.Actions.Belsadex.Config
{
	[ActionCategory("Config")]
	public class GetConfigField : FsmStateAction
	{
		public FsmString fieldToGet;

		[UIHint(UIHint.Variable)]
		[Tooltip("Store the result of the method call.")]
		public FsmVar storeResult;
 
		public override void OnEnter()
		{
			string[] arr = fieldToGet.Value.Split('.');
			JSON subJson = ConfigJSONReader.ConfigJson;
			// For example, "a.b.c" descends into a, then b, and reads c with the converter for the
			// variable's type; other variable types leave the value unset.
			for (var i = 0; i<arr.Length; i++) {
				if (i == arr.Length-1){
					switch(this.storeResult.Type) {
						case VariableType.Int:
							this.storeResult.SetValue(subJson.ToInt(arr[i]));
							break;
						case VariableType.String:
							this.storeResult.SetValue(subJson.ToString(arr[i]));
							break;
						case VariableType.Float:
							this.storeResult.SetValue(subJson.ToFloat(arr[i]));
							break;
						case VariableType.Bool:
							this.storeResult.SetValue(subJson.ToBoolean(arr[i]));
							break;
					}
					this.storeResult.UpdateValue();
					break;
				}

				subJson = (JSON)subJson.fields[arr[i]];
			}

			

			this.Finish();
		}
	}
}
