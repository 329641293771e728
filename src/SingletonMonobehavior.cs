/*
 * Gives each subclass type T one shared instance in the static _instance field. The getter finds
 * it lazily in the scene, Awake and OnEnable register the object itself, and OnDestroy clears the
 * field so a later object can take over.
 */
using UnityEngine;

abstract public class SingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	protected SingletonMonoBehavior () : base() {}

	public static T instance {
		get {
			if (null == _instance) {
				// FindObjectOfType skips inactive objects, so this throws when the only T is
				// disabled.
				_instance = GameObject.FindObjectOfType<T>();
				if (null == _instance) {
					throw new System.Exception("Singleton Monobehavior not found for " + typeof(T));
				}
			}
			return _instance;
		}
	}

	protected virtual void Awake () {
		InitializeSingleton();
	}
	
	protected virtual void OnDestroy () {
		Debug.Log("Singleton being destroyed : " + this);
		if (this == _instance) {
			_instance = null;
		}
	}
	
	// You must call base.OnEnable(); in any subclass
	protected virtual void OnEnable () {
		if (null == _instance) {
			InitializeSingleton();
		}
	}
	
	// Registers this object as the instance. If a different instance is already
	// registered, an exception is thrown.
	private void InitializeSingleton () {
		if (null != _instance) {
			// A different object registering while one is held throws, while the same object
			// re-registering returns quietly.
			if (_instance.GetInstanceID() != GetInstanceID()) {
				throw new System.Exception("Class has already been instantiated. There can only be one instance running");
			}
			return;
		}

		_instance = GetComponent<T>();
		// The registered object survives scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public static bool HasInstance () {
		return null != _instance;
	}
}
