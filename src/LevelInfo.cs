/*
 * Shows the title, picture and description of the LevelData passed to UpdateLevel.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour {
  public Text title;
  public Image image;
  public Text description;
  public LevelData level;
  public void UpdateLevel(LevelData level) {
    this.level = level;
    Render();
  }
  public void Render() {

    this.title.text = level.GetTitle();
    RenderImage();
    RenderDescription();
  }
  private void RenderImage() {
    // With no level image, the picture is cleared rather than left showing the previous level's
    // image.
    if (null == level.image || null == image) {
      if (null != image) {
        image.sprite = null;
      }
      return;
    }
    Texture2D tex = level.image;
    // Wraps the whole texture in a new sprite, pivoted at its centre at 100 pixels per unit, on
    // every render.
    Sprite sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    image.sprite = sprite;
  }
  private void RenderDescription() {
    if (null == level) {
      return;
    }
    if (null == description) {
      return;
    }
    description.text = level.GetDescription() ?? string.Empty;
  }
}
