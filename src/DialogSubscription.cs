/*
 * Wraps a DialogSequence as subscription data. The generic accessors cast through object, so
 * callers must use DialogSequence, or a type it converts to, as T, or the cast throws.
 */
using UnityEngine;

public class DialogSubscription : SubscriptionAbstract {
	DialogSequence dialog;


	public DialogSubscription() {
	}

	public DialogSubscription(DialogSequence dialog) {
		this.SetDialogSequence (dialog);
	}

	public void SetDialogSequence(DialogSequence dialog) {
		this.dialog = dialog;
	}

	public DialogSequence GetDialogSequence() {
		return dialog;
	}
	
	#region implemented abstract members of SubscriptionAbstract
	public override T GetData<T> () {
		return (T)(object)dialog;
	}
	
	public override void SetData<T> (T data) {
		this.dialog = (DialogSequence)(object)data;
	}
	#endregion
}
