/*
 * Per-level progress record. It keeps every Score added, tracks the high score, and derives counts
 * of plays, completions and failures. The completion and failure counts are cached, with -1
 * meaning not yet computed, and AddScore resets both caches.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerLevel
{

  public PlayerLevel() {
    if(null == scores) {
      scores = new List<Score>(scoreCapacity);
    }
  }

  // playerlevel values
  public bool unlock;
  private int _timesCompleted = -1;
  private int _timesFailed = -1;
  // list of save scores associated with player level
  public List<Score> scores;
  // pointer
  private int scorePos;
  /// <summary>
  /// Kept apart from the list and only updated through AddScore.
  /// </summary>
  public Score highScore;
  public int levelID = -1;
  /// <summary>
  /// Field initializers run before the constructor body, so the list starts with capacity 50. This
  /// is only a starting size; the list still grows past it.
  /// </summary>
  private int scoreCapacity = 50;

  public int timesPlayed {
    get { return scores.Count; }
  }

  public int timesCompleted {
    get {
      if(_timesCompleted > -1) {
        return _timesCompleted;
      }

      int total = 0;

      for(var i = 0; i < scores.Count; i++) {
        if(scores[i].completed) {
          total++;
        }
      }

      _timesCompleted = total;

      return _timesCompleted;
    }
  }

  public int timesFailed {
    get {
      if(_timesFailed > -1) {
        return _timesFailed;
      }

      int total = 0;

      for(var i = 0; i < scores.Count; i++) {
        if(false == scores[i].completed) {
          total++;
        }
      }

      _timesFailed = total;

      return _timesFailed;
    }
  }

  /// <summary>
  /// Only scores above zero can be found. An empty list, or one with only zero or negative scores,
  /// returns null.
  /// </summary>
  public Score FindHighScore() {
    Score tmp = null;
    int score = 0;

    for(var i = 0; i < scores.Count; i++) {
      if(scores[i] == null) { continue; }
      if(scores[i].score > score) {
        score = scores[i].score;
        tmp = scores[i];
      }
    }

    return tmp;
  }

  public void AddScore(int score, string rank, bool completed = false){
    Score s = new Score(score, rank, completed);
    AddScore(s);
  }

  public void AddScore(Score score) {
    // Runs before the new score is added, so FindHighScore sees only earlier scores.
    SyncHighScore(score);

    // add to collection
    scores.Add(score);

    // force compute on count
    ResetStats();
  }

  private void ResetStats() {
    _timesFailed = -1;
    _timesCompleted = -1;
  }

  private void SyncHighScore(Score currentScore) {
    Score tmp = FindHighScore();

    // Worked example: with a stored highScore of 90 and a best listed score of 80, tmp becomes the
    // stored 90. A new score of 90 then replaces it, because ties go to the new score.
    if((null == tmp) || ((null != highScore) && (highScore.score > tmp.score))) {
      tmp = highScore;
    }

    if((null == tmp) || (currentScore.score >= tmp.score)) {
      tmp = currentScore;
    }

    highScore = tmp;
  }
}
