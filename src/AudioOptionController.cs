/*
 * Keeps one AudioOption on the singleton and stores its three volumes in PlayerPrefs under keys
 * built by Prefix. Awake creates the options, then Load reads the stored values. If a value is
 * missing, master falls back to the current listener volume and the other two to 0.9. The setters
 * clamp to 0..1 but only change memory, and so does ResetSetting. Save must be called to persist
 * any change.
 */
using UnityEngine;

public class AudioOptionController : SingletonMonoBehavior<AudioOptionController> {
  private AudioOption options;
  private string prefix = "audio-options";

  /// <summary>
  /// Builds keys such as "audio-options-music" and needs the singleton instance to exist already.
  /// </summary>
  public static string Prefix(string key) {
    return string.Format("{0}-{1}", instance.prefix, key);
  }

  protected override void Awake() {
    base.Awake();
    options = new AudioOption();
    Load();
  }
  private void Start() {

    // In the editor, adds a listener to a camera when the scene has none, so audio can be heard.
    if (Application.isEditor && GameObject.FindObjectOfType<AudioListener>() == null) {
      Camera.FindObjectOfType<Camera>().gameObject.AddComponent<AudioListener>();
    }
  }
  public static void Load() {
    instance.options.master = PlayerPrefs.GetFloat(Prefix("master"), AudioListener.volume);

    instance.options.music = PlayerPrefs.GetFloat(Prefix("music"), 0.9f);
    instance.options.sfx = PlayerPrefs.GetFloat(Prefix("sfx"), 0.9f);
    // Saving right after loading writes the defaults into PlayerPrefs on the first run.
    Save();
  }
  public static void Save() {
    PlayerPrefs.SetFloat(Prefix("master"), instance.options.master);
    PlayerPrefs.SetFloat(Prefix("music"), instance.options.music);
    PlayerPrefs.SetFloat(Prefix("sfx"), instance.options.sfx);
  }

  public static void ResetSetting(){

    instance.options.master = 0.9f;
    instance.options.music = 0.9f;
    instance.options.sfx = 0.9f;

  }
  public static void Clear() {
    string[] keys = ListKeys();
    for (int i = 0; i < keys.Length; i ++) {
      PlayerPrefs.DeleteKey(keys[i]);
    }
  }
  public static void SetMasterVolume(float vol, bool apply = true) {
    instance.options.master = Mathf.Clamp(vol, 0f, 1f);
    if (apply) {
      AudioListener.volume = vol;
    }
  }
  public static float GetMasterVolume() {
    return instance.options.master;
  }
  public static void SetSFXVolumn(float vol) {
    instance.options.sfx = Mathf.Clamp(vol, 0f, 1f);
  }
  public static float GetSFXVolumn() {
    return instance.options.sfx;
  }
  public static void SetMusicVolumn(float vol) {
    instance.options.music = Mathf.Clamp(vol, 0f, 1f);

  }
  public static float GetMusicVolumn() {
    return instance.options.music;
  }
  public static string[] ListKeys() {
    return new string[] {
      Prefix("master"),
      Prefix("music"),
      Prefix("sfx"),
    };
  }
}
