/*
 * Places level markers over a map image by reading a texture. Each pixel with nonzero alpha
 * becomes a marker, and that pixel's red channel is the index into data. Render clears old
 * markers, seeds 20 null slots indexed by level, parses the texture, then drops the unused slots.
 * As a result GetLevelIndicators returns markers in level order. Markers for levels the player has
 * not unlocked are created but hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicatorMap : MonoBehaviour {

  public Texture2D map;
  public GameObject indicatorParent;
  public GameObject indicatorPrefab;
  public Image image;
  public List<LevelData> data;

  private List<GameObject> indicators = new List<GameObject>();
  public PlayerController playerController;
  private void Awake() {
    playerController = SaveManager.PlayerController();
  }
  private void Start() {
    
  }
  public List<GameObject> GetIndicators() {
    return indicators;
  }
  public List<LevelIndicator> GetLevelIndicators() {
    List<LevelIndicator> levelIndicators = new List<LevelIndicator>();
    for (int i = 0; i < indicators.Count; i ++) {
      GameObject levelIndicator = indicators[i];
      if (null == levelIndicator) {
        continue;
      }
      levelIndicators.Add(levelIndicator.GetComponent<LevelIndicator>());
    }
    return levelIndicators;
  }
  public List<LevelData> GetLevelData() {
    List<LevelData> data = new List<LevelData>();
    for (int i = 0; i < indicators.Count; i ++) {
      GameObject levelIndicator = indicators[i];
      if (null == levelIndicator) {
        continue;
      }
      data.Add(levelIndicator.GetComponent<LevelIndicator>().levelData);
    }
    return data;
  }
  /// <summary>
  /// Scale that fits the sprite into the image rect while keeping its aspect: a 400x300 rect over a
  /// 200x200 sprite gives min(2, 1.5) = 1.5.
  /// </summary>
  public float CalculateScale() {
    float width = image.rectTransform.rect.width;
    float height = image.rectTransform.rect.height;
    float spriteWidth = image.sprite.rect.width;
    float spriteHeight = image.sprite.rect.height;
    return Mathf.Min(width / spriteWidth, height / spriteHeight);
  }
  public void Render() {
    ResetIndicators();
    ParseMap();
    TrimIndicators();
  }
  private void ResetIndicators() {
    for (int i = 0; i < indicators.Count; i ++) {
      Destroy(indicators[i]);
    }
    indicators.Clear();
    // The list holds 20 slots, so level values 0 to 19 can be stored by index.
    indicators.Capacity = 20;
    for (int i = 0; i < indicators.Capacity; i ++) {
      indicators.Add(null);
    }
  }
  private void TrimIndicators() {
    // Removes the slots that were never filled, keeping the others in level order.
    indicators.RemoveAll(item => null == item);
  }
  private void ParseMap() {
    Color32[] colors = map.GetPixels32();
    float scale = CalculateScale();
    float textureWidth = map.width;
    float textureHeight = map.height;
    
    Vector2 size = new Vector2(image.sprite.rect.width * scale, image.sprite.rect.height * scale);
    float offsetX = size.x / textureWidth;
    float offsetY = size.y / textureHeight;
    // Positions are relative to the image centre. For a 10x10 texture drawn at 300x300, pixel
    // index 23 is column 3, row 2, which gives (-60, -90).
    for (int i = 0; i < colors.Length; i ++) {
      byte alpha = colors[i].a;
      if (alpha == 0) {
        continue;
      }
      int colIndex = (int) (i % textureWidth);
      int rowIndex = (int) (i / textureWidth);
      GameObject instance = CreateIndicator(colors[i].r);
      Vector2 newPosition = new Vector2((colIndex - textureWidth / 2) * offsetX, (rowIndex - textureHeight / 2) * offsetY);
      RectTransform rect = instance.GetComponent<RectTransform>();
      rect.anchoredPosition = newPosition;
      Vector2 rectSizeDelta = rect.sizeDelta;
      // Marker size is scaled with the map so markers keep their size relative to the image.
      rectSizeDelta.x = rectSizeDelta.x * scale;
      rectSizeDelta.y = rectSizeDelta.y * scale;
      rect.sizeDelta = rectSizeDelta;
    }
  }
  private GameObject CreateIndicator(int level) {
    GameObject instance;
    // A second pixel with the same red value reuses the existing marker, which is then moved to
    // that pixel.
    if (level >= 0 && level < indicators.Count && null != indicators[level]) {
      instance = indicators[level];
    } else {
      instance = GameObject.Instantiate<GameObject>(indicatorPrefab, indicatorParent.transform, false);
      if (null != data[level]) {
        instance.name = "Level indicator " + level + " - " + data[level].GetTitle();
        LevelIndicator indicator = instance.GetComponent<LevelIndicator>();
        indicator.levelData = data[level];
      }
      indicators[level] = instance;

      PlayerLevel pl = playerController.GetPlayerLevel(data[level], true);
      if(!pl.unlock){
        instance.SetActive(false);
      }

    }
    return instance;
  }
}
