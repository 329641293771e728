/*
 * Destroys a GameObject's children and hex-encodes string hashes.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class UnityUtil {
	/**
	 * Destroys all the children of the parent
	 */
	public static void DestroyChildren (GameObject parent) {
		if (null == parent) {
			Debug.LogError("Cannot destroy children. Parent reference is null");
			return;
		}

		Transform parentTransform = parent.transform;
		int count = parentTransform.childCount;
		// Walking from the last index down keeps the remaining indices valid while children are
		// removed.
		for (int i = count - 1; i >= 0; i--) {
			GameObject.Destroy(parentTransform.GetChild(i).gameObject);
		}

		// Destroy is deferred to the end of the frame, so detaching empties childCount at once for
		// code that runs before then.
		parentTransform.DetachChildren();
	}

	/**
	 * Destroys all the children of the parent
	 */
	public static void DestroyChildrenImmediate (GameObject parent) {
		if (null == parent) {
			Debug.LogError("Cannot destroy children. Parent reference is null");
			return;
		}

		Transform parentTransform = parent.transform;
		int count = parentTransform.childCount;
		for (int i = count - 1; i >= 0; i--) {
			// DestroyImmediate removes each child right away, shrinking the list, which the
			// backward loop tolerates.
			GameObject.DestroyImmediate(parentTransform.GetChild(i).gameObject);
		}

		parentTransform.DetachChildren();
	}

	/**
	 * Hashes a string, by default uses SHA256.
	 */
	public static string Hash (string str, string hash_algo = "SHA256") {
		// Like FileHelper.HashFileName without a key, but hashing UTF-8 bytes (the same as ASCII for
		// ASCII text); an unknown algorithm name makes Create return null.
		HashAlgorithm algo = HashAlgorithm.Create(hash_algo);
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(str);
		byte[] hashed = algo.ComputeHash(byteArray);
		string hex_based_hash = string.Empty;
		foreach (byte b in hashed) {
			hex_based_hash += b.ToString("x2");
		}

		return hex_based_hash;
	}
}
