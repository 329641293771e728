/*
 * Serializable score record of points, rank, completion flag and difficulty.
 */
using System;

[System.Serializable]
public class Score
{
  public Score(int score, string rank, bool completed, LevelDifficulty difficulty) {
    Init(score, rank, completed, difficulty);
  }

  public Score(int score, string rank, bool completed) {
    Init(score, rank, completed);
  }

  public Score(int score, string rank) {
    // The two-argument form marks the score as not completed.
    Init(score, rank, false);
  }


  public int score;
  public string rank;
  public bool completed;
  /// <summary>
  /// Difficulty stays NORMAL unless the four-argument constructor sets it.
  /// </summary>
  public LevelDifficulty difficulty = LevelDifficulty.NORMAL;

  private void Init(int score, string rank, bool completed) {
    this.score = score;
    this.rank = rank;
    this.completed = completed;
  }

  private void Init(int score, string rank, bool completed, LevelDifficulty difficulty) {
    Init(score, rank, completed);
    this.difficulty = difficulty;
  }
}
