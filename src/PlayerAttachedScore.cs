using UnityEngine;

/// <summary>
/// Base score builder
/// </summary>
public class PlayerAttachedScore : SimpleScore {
  /// <summary>
  /// Static, so the combo count and timer are shared by all instances.
  /// </summary>
  private static int ComboCounter;
  private static float pointsScaleTimer = 0;
  private bool attached = true;
  private bool addScoreAfterDetach = true;
  
  /// <inheritdoc />
  protected override void Awake() {
    attached = true;
    // Resetting the shared timer here also resets it for every score already alive.
    pointsScaleTimer = 0.0f;
    base.Awake();
  }

  /// <inheritdoc />
  protected override void Update() {
    if (attached) {
      //move to the player
      SetPosition(player.gameObject.transform.position, new Vector3(0f, 2.2f, 0f));
      UpdateScore();
    }
    else if (addScoreAfterDetach) {
      timer += Time.deltaTime;
      if (timer >= liveTime) {
        OnScoreDestroyed();
        DestroyObject(gameObject);
      }
    }    
    else {
      timer += Time.deltaTime;
      if (timer >= liveTime) {
        OnScoreDestroyed();
        DestroyObject(gameObject);
      }  
    }

  }

  /// <inheritdoc />
  protected override void OnScoreDestroyed() {

  }
  
  /// <summary>
  /// Detach this, no longer following the player. Player has landed a trick
  /// </summary>
  /// <param name="addScore">should we add the score to the player's global score</param>
  public void DetachScore(bool addScore) {
    if (!attached) {
      Debug.LogWarning("Multiple Detach calls found!");
    }
    // Shows the final value before it turns green or red.
    SetScore(scoreValue, false);
    animation.Play("AttachedScoreIn");
    if (addScore) {
      gameObject.renderer.materials[0].color = new Color(0.5f, 1f, 0.0f, 1f);//GREEN
      // Adds the initial value plus the points built up while attached.
      IncreaseGlobalScore(initialScoreValue + scoreValue);
    } else {
      gameObject.renderer.materials[0].color = new Color(1f, 0.25f, 0f, 1f);//RED
    }

    //reset the combo & score multiplier if the player has not achieved a trick in a while.
    while (ComboCounter > 0 && score.Multiplier > 1) {
      score.Multiplier--;
      ComboCounter--;
    }

    attached = false;
    addScoreAfterDetach = addScore;
  }    
  
  /// <summary>
  /// Update the player score
  /// </summary>
  protected virtual void UpdateScore() {
    pointsScaleTimer += Time.deltaTime;
    // Adds 5 points every 0.05 s while attached, about 100 points a second.
    if (pointsScaleTimer >= 0.05) {
      scoreValue += 5;
      pointsScaleTimer = 0.0f;
    }
    SetScore(scoreValue, true);
  }

  /// <summary>
  /// The Player has achieved a trick and looks good!
  /// </summary>
  public void IncreaseComboCounter() {
    ComboCounter++;
    score.Multiplier++;
  }

}
