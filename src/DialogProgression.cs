using UnityEngine;

[System.Serializable]
public class DialogProgression : ProgressAbstract<string>
{
	/* To transition dialogs, override the GetResource and SetResource. 
	 * HINT: Use a DialogSubscription to attach it to a progress state.
	 */

	public string dialogName;

	public DialogProgression(string action, ProgressState state, string dialogName) : 
		base(action, dialogName, state) {

	}

	public override string GetResource () {
		return this.dialogName;
	}

	public override void SetResource (string resource) {
		this.dialogName = resource;
	}

	
}
