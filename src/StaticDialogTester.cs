/*
 * Builds a test list with one button per DialogRunner, each opening that runner's sequence in a
 * single shared popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StaticDialogTester : MonoBehaviour {

	public List<DialogRunner> dialogRunners;
	public GameObject genericDialogPopup;

	void Start () {
		GameObject popup = Instantiate(genericDialogPopup, GetComponentInParent<Canvas>().transform, false);

		DialogController dialogController = popup.GetComponentInChildren<DialogController>();

		// The NarratorIntro child is cloned as a template for every entry; each clone is
		// activated, so the template itself may stay hidden.
		GameObject button = UnityLookup.FindChildRecursive(transform, "NarratorIntro").gameObject;
		for (int i = 0; i < dialogRunners.Count; i++) {
			DialogRunner runner = dialogRunners[i];
			GameObject listEntry = Instantiate(button, transform, false);
			listEntry.SetActive(true);

			DialogSequence dialogSequence = runner.currentSequence;
			listEntry.GetComponentInChildren<Text>().text = dialogSequence.title;

			listEntry.GetComponentInChildren<Button>().onClick.AddListener(ShowDialog(dialogController, runner));
		}
	}

	private UnityEngine.Events.UnityAction ShowDialog(DialogController dialogController, DialogRunner runner) {
		// runner is declared inside the loop, so each delegate captures its own runner rather than
		// the last one.
		return delegate {
			dialogController.SetDialogRunner(runner, true);
			dialogController.Open();
			dialogController.Center();
		};
	}
}
