/*
 * Slides a background layer sideways as the camera moves through the level. The camera's x, taken
 * as a fraction of the level width and clamped to 0..1, picks a point between two edges that
 * depend on the screen's aspect ratio, while y stays fixed and rounded. The layer does not move in
 * survival mode.
 */
using UnityEngine;

public class ParalaxScrolling : MonoBehaviour {

  private LevelBehaviour level;
  private GameObject main_camera;
  public float r;

  public float depth = 20;
  public float width = 2.048f;
  public float height = 1.024f;

	public float height_offset = 0.75f;
	public float width_offset = 0.75f;

  private void Awake() {
    level = GameObject.Find("Level").GetComponent<LevelBehaviour>();
    Shuffle_.Assert(level != null, "Level not found");

    main_camera = GameObject.Find("Main Camera");
    Shuffle_.Assert(main_camera != null, "Camera not found");
  }

  private float round_to_pixel(float x) {
    // Truncates to two decimals, so 1.237 gives 1.23.
    return ((int)(x * 100)) / (100.0f);
  }

  private void LateUpdate() {
    r = main_camera.transform.position.x / level.width;
    r = Mathf.Clamp01(r);

    float x0 = -3.84f * ((float)Screen.width / (float)Screen.height) + 5.12f - width_offset;
    float x1 = 3.84f * ((float)Screen.width / (float)Screen.height) + 5.12f - width_offset - width * 10;

    if (!level.IsInSurvivalMode()) {
      transform.position = new Vector3(
        Mathf.Lerp(x0, x1, r),
        round_to_pixel(-3.83f - height_offset),
        depth);
    }
  }
}
