/*
 * Plain holder for the master, music and sound-effect volume levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOption {
  public float master;
  public float music;
  public float sfx;
}
