/*
 * Concrete save data holding one Player, created in the constructor.
 */
using System;

[System.Serializable]
public class SaveFile : SaveFileAbstract
{
  public Player player;

  public SaveFile() : base() {
    player = new Player();
  }

  public override void OnFileSave() {
    base.OnFileSave();
  }
}
