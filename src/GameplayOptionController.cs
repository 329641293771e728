/*
 * Keeps gameplay options, here only the dialog speed, in a singleton backed by PlayerPrefs. Awake
 * loads the stored speed, defaulting to 1.0, and sets an init flag. Set and ResetSetting change
 * only the in-memory value, and Save writes it back. Every static method goes through the
 * instance, so it must exist first.
 */
using UnityEngine;

public class GameplayOption {
	public float dialogSpeed;
}

public class GameplayOptionController : SingletonMonoBehavior<GameplayOptionController> {
	private GameplayOption options;
	private string prefix = "gameplay-options";

	private static string Prefix (string key) {
		// For example, the key "dialog_speed" becomes "gameplay-options-dialog_speed".
		return string.Format ("{0}-{1}", GameplayOptionController.instance.prefix, key);
	}

	protected override void Awake () {
		base.Awake ();
		options = new GameplayOption ();
		Load ();
		Initialize ();
	}

	private void Initialize () {
		int initialized = PlayerPrefs.GetInt (Prefix("init"), 0 );
		if (1 == initialized) {
			return;
		}
		PlayerPrefs.SetInt(Prefix("init"), 1);
	}

	public static void Load () {
		GameplayOptionController.instance.options.dialogSpeed = PlayerPrefs.GetFloat (Prefix ("dialog_speed"), 1.0f);
	}

	public static void Save () {
		PlayerPrefs.SetFloat (Prefix ("dialog_speed"), GameplayOptionController.instance.options.dialogSpeed);
	}

	public static float GetDialogSpeed () {
		return GameplayOptionController.instance.options.dialogSpeed;
	}

	public static void SetDialogSpeed ( float speed )
	{
		GameplayOptionController.instance.options.dialogSpeed = speed;
	}

	public static void ResetSetting () {
		GameplayOptionController.instance.options.dialogSpeed = 1.0f;
	}
}
