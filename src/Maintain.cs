/*
 * Keeps its GameObject alive across scene loads and resets Time.timeScale to 1.
 */
using UnityEngine;

public class Maintain : MonoBehaviour {
    private void Awake() {
        DontDestroyOnLoad(transform.gameObject);
        Time.timeScale = 1.0f;
    }
}
