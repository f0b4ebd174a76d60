/*
 * Makes a glow face the game camera and fades it by squared distance, checking only every few
 * frames. Unlike an Awake-driven setup, nothing starts until Initialize is called. Initialize
 * takes an instance number from a static counter, which staggers the first check, and starts the
 * loop that rotates the first child and updates the renderer's alpha.
 */
using UnityEngine;
using System.Collections;

public class SpikeGlow : MonoBehaviour
{
  private static int uniqueNumberCounter;
  private int uniqueNumber;
  private Transform rotator;
  private Renderer glowRenderer;

  public int updateInFrames = 6;
  float glowMaxDistance = 100;
  float glowFadeDistance = 95;

  public void Initialize(bool isEditor)
  {
    // In the editor it returns before anything is set up, so no fields are assigned and no update
    // loop runs.
    if (isEditor) return;

    // The object needs at least one child, because GetChild(0) throws when there is none. That
    // child is the part that gets rotated.
    rotator = transform.GetChild(0);
    glowRenderer = GetComponentInChildren<Renderer>();
    uniqueNumber = uniqueNumberCounter;
    uniqueNumberCounter++;

    if (QualityManager.Instance != null)
    {
      glowMaxDistance = QualityManager.Instance.GetQuality().glowMaxDistanceSqr;
      glowFadeDistance = QualityManager.Instance.GetQuality().glowFadeDistanceSqr;
    }

    StartCoroutine(UpdateCoroutine());
  }

  IEnumerator UpdateCoroutine()
  {
    glowRenderer.enabled = false;

    // With updateInFrames 6, instance 8 waits 2 frames and then updates every 6 frames. The value
    // must be above zero for the modulo.
    int waitFrames = uniqueNumber % updateInFrames;
    for (int i = 0; i < waitFrames; i++)
    {
      yield return null;
    }
    while (true)
    {
      if (GameController.Instance != null && GameController.Instance.cameraController.gameCamera != null)
      {
        // The rotation happens before the visibility check, so the glow already faces the camera
        // in the frame it becomes visible.
        RotateTowardsCamera();
        CheckDistanceVisibility();
      }
      for (int i = 0; i < updateInFrames; i++)
      {
        yield return null;
      }
    }
  }

  void CheckDistanceVisibility()
  {
    Camera mainCamera = GameController.Instance.cameraController.gameCamera;

    Vector3 toCameraVector = mainCamera.transform.position - transform.position;
    float distanceToCameraSq = toCameraVector.sqrMagnitude;
    // Compared against squared limits. With 95 and 100, a squared distance of 99 gives an alpha of
    // 0.2.
    if (distanceToCameraSq < glowMaxDistance)
    {
      glowRenderer.enabled = true;
      float fadeAlpha = 1.0f - Mathf.InverseLerp(glowFadeDistance, glowMaxDistance, distanceToCameraSq);

      // Keeps the material's current RGB and replaces only its alpha. Reading and writing
      // Renderer.material uses this renderer's own instance.
      glowRenderer.material.color = new Color(glowRenderer.material.color.r, glowRenderer.material.color.g, glowRenderer.material.color.b, fadeAlpha);
    }
    else {
      glowRenderer.enabled = false;
    }
  }

  void RotateTowardsCamera()
  {
    Camera mainCamera = GameController.Instance.cameraController.gameCamera;

    Vector3 toCameraVector = mainCamera.transform.position - transform.position;
    Quaternion lookRotation = Quaternion.LookRotation(toCameraVector);
    Vector3 chosenEulers = lookRotation.eulerAngles;
    // Keeps the look rotation's pitch and yaw but zeroes roll, so the child points at the camera
    // without twisting.
    rotator.rotation = Quaternion.Euler(chosenEulers.x, chosenEulers.y, 0);
  }
}
