/*
 * Keeps a fixed ring of inactive objects, cloned from prefab or left empty, built in Start.
 */
using UnityEngine;

namespace TALLEDEX.Pool 
{
		public class GameObjectPool : MonoBehaviour {
		public int last;
#region public members
	public int size = 1;
	public GameObject prefab;
	#endregion

#region private members
	private GameObject[] _pool;
	private bool is_intialized = false;
	#endregion

	public void Start () {
		_pool = new GameObject[size];
		prepare(size);
	}

	public void prepare (int size) {
		if (is_intialized) {
			clear();
		}
		this.size = size;
		_pool = new GameObject[size];
		for (int i = 0; i < size; i++) {
			GameObject new_obj = (prefab) ? Instantiate(prefab) as GameObject : new GameObject();
			new_obj.SetActive(false);
			_pool[i] = new_obj;
		}

		is_intialized = true;
	}

	public void clear () {
		for (int i = 0; i < size; i++) {
			Destroy(_pool[i]);
		}

		_pool = new GameObject[size];
		is_intialized = false;
	}

	public GameObject fetch (bool activate = true) {
		GameObject return_object = _pool[last];
		// Hands objects out in turn whether or not they are still active: with size 3, fetches
		// return slots 0, 1, 2, 0.
		last = (last + 1) % size;
		return_object.SetActive(activate);
		return return_object;
	}

	public void release (GameObject gameObject) {
		// Releasing only deactivates; the object keeps its slot and is handed out again when the
		// ring reaches it.
		gameObject.SetActive(false);
	}

	public GameObject[] getPool () {
		return _pool;
	}
	}
}
