using UnityEngine;

/// <summary>
/// Keep track of the score, multiplier and highest combo
/// </summary>
public class ScoreCounter : MonoBehaviour {
  
  public static int MAX_SCORE = 999999999;

  private int score = 0;
  public int Score {
    get {
      return score;
    }
    set {
      // The bonus sound plays only when the score rises.
      if (value > score) {
        MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.SCORE_BONUS);
      }
      score = value;
    }
  }

  public int Multiplier { set; get; }
  
  public int HighestCombo { set; get; }

  /// <summary>
  /// The score trick that was just performed earns some points
  /// </summary>
  /// <param name="value"></param>
  public void AddScore(int value) {
    int score = value;
    Score += score;
    // Clamps the total at MAX_SCORE, though a very large add can still overflow int before this
    // check.
    if (Score >= MAX_SCORE)
      Score = MAX_SCORE;
    if (score > HighestCombo)
      HighestCombo = score;
  }

  /// <summary>
  /// The score trick gets multiplied and then is added to the score
  /// </summary>
  /// <param name="value"></param>
  public void AddScoreAndMultiply(int value) {
    // The points are scaled by Multiplier, which Start sets to 1.
    int score = value * Multiplier;
    Score += score;
    if (Score >= MAX_SCORE)
      Score = MAX_SCORE;
    if (score > HighestCombo)
      HighestCombo = score;
  }
  
  /// <summary>
  /// Each trick you do without being hit builds up the multiplier
  /// </summary>
  public void IncreaseMultiplier() {
    ++Multiplier;
  }

  /// <summary>
  /// While you do the same trick the multiplier goes down
  /// </summary>
  public void DecreaseMultiplier() {
    --Multiplier;
    // The multiplier never drops below 1.
    if (Multiplier < 1)
      Multiplier = 1;
  }

  /// <summary>
  /// reset
  /// </summary>
  public void Start() {
    Score = 0;
    Multiplier = 1;
    HighestCombo = 0;
  }

  private void Update() {
  }
}
