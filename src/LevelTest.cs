/*
 * Test script that places a marker over its Image for each pixel with nonzero alpha in the map
 * texture. It logs sizes, offsets and positions along the way. Placement works as in
 * LevelIndicatorMap, but without level indices or marker scaling.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTest : MonoBehaviour {

  public Texture2D map;
  private Image image;
  public GameObject wrapper;
  public GameObject indicatorPrefab;

  private void Start() {
    Debug.Log("[LEVEL TEST] Start()");
    image = GetComponent<Image>();
    Parse();
  }
  /// <summary>
  /// Returns the sprite size fitted into the rect while keeping its aspect: a 200x100 sprite in a
  /// 400x400 rect scales by min(2, 4) = 2, giving 400x200.
  /// </summary>
  public Vector2 CalculateImageSize() {
    float width = image.rectTransform.rect.width;
    float height = image.rectTransform.rect.height;
    float textureWidth = image.sprite.rect.width;
    float textureHeight = image.sprite.rect.height;
    float scale = Mathf.Min(width / textureWidth, height / textureHeight);
    return new Vector2(textureWidth * scale, textureHeight * scale);
  }
  private void Parse() {
    Color32[] colors = map.GetPixels32();
    Debug.Log("[LEVEL TEST] Parsing map");
    Debug.Log("Image size " + map.width + " x " + map.height + " colors : " + colors.Length);
    float textureWidth = map.width;
    float textureHeight = map.height;
    Vector2 actualImageSize = CalculateImageSize();
    Debug.Log("Image size " + actualImageSize);
    // UI units per texture pixel: a map 16 pixels wide drawn over 400 units gives 25 per pixel.
    float offsetX = actualImageSize.x / textureWidth;
    float offsetY = actualImageSize.y / textureHeight;
    Debug.Log("Offset x" + offsetX + " Offset y " + offsetY);
    Debug.Log(image.rectTransform.rect);
    for (int i = 0; i < colors.Length; i ++) {
      byte alpha = colors[i].a;
      if (alpha == 0) {
        continue;
      }
      int colIndex = (int) (i % textureWidth);
      int rowIndex = (int) (i / textureWidth);
      GameObject instance = GameObject.Instantiate<GameObject>(indicatorPrefab, wrapper.transform, false);
      Vector2 newPosition = new Vector2((colIndex - textureWidth / 2) * offsetX, (rowIndex - textureHeight / 2) * offsetY);
      Debug.Log("x : " + colIndex + " y : " + rowIndex + " new pos : " + newPosition);
      instance.GetComponent<RectTransform>().anchoredPosition = newPosition;
      Debug.Log(colors[i]);
    }
  }
}
