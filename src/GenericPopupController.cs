/*
 * Scene-wide access to popups. Instance finds the GenericPopupController in the scene on first use
 * and caches it, logging an error and returning null if there is none. confirm instantiates the
 * confirm prefab under the parent canvas on first use, centres it and then reuses that one popup.
 */
using UnityEngine;

public class GenericPopupController : MonoBehaviour {

	public GameObject alertPopupPrefab;
	public GameObject alertConfirmPrefab;

	private GenericConfirmPopup _confirm;

	/// <summary>
	/// Static cache that Instance fills the first time it is read.
	/// </summary>
	private static GenericPopupController _instance = null;

	private Canvas parent;

	public GenericConfirmPopup confirm {
		get {
			if (null != _confirm) {
				return _confirm;
			}

			// alertConfirmPrefab must carry a GenericConfirmPopup component; parent comes from
			// Awake.
			_confirm = CreateConfirmPopup ().GetComponent<GenericConfirmPopup> ();

			return _confirm;
		}
	}

	public static GenericPopupController Instance { 
		get {
			if(null != _instance) {
				return _instance;
			}

			_instance = FindObjectOfType<GenericPopupController>();

			if(null == _instance) {
				Debug.LogError("Please include the generic popup controller in your scene");
			}

			return _instance;
		}
	}

	void Awake() {
		parent = gameObject.GetComponentInParent<Canvas>();
	}

	private GameObject CreateConfirmPopup() {

		GameObject obj = Instantiate (alertConfirmPrefab, parent.transform, false);
		obj.GetComponent<GenericConfirmPopup> ().Center ();

		return obj;
	}

	void OnDestroy() {
		
	}
}
