/*
 * Fades a child renderer in and out by its squared distance to the game camera, checking only
 * every few frames. A static counter gives each instance a different phase, so checks are spread
 * across frames.
 */
using System.Collections;
using UnityEngine;

public class BelowPlatformGlow : MonoBehaviour
{
  /// <summary>
  /// Shared by all instances. Each Awake takes the next number, which sets how many frames that
  /// instance delays its first check.
  /// </summary>
  private static int uniqueNumberCounter;
  private int uniqueNumber;
  private Renderer glowRenderer;
  private Color materialColor;

  public int updateInFrames = 6;
  /// <summary>
  /// Both limits are compared against sqrMagnitude, so they are squared distances. The quality
  /// settings replace them with their own squared values.
  /// </summary>
  float glowMaxDistance = 100;
  float glowFadeDistance = 95;

  private void Awake()
  {
    glowRenderer = GetComponentInChildren<Renderer>();
    uniqueNumber = uniqueNumberCounter;
    uniqueNumberCounter++;

    if (QualityManager.Instance != null)
    {
      glowMaxDistance = QualityManager.Instance.GetQuality().glowMaxDistanceSqr;
      glowFadeDistance = QualityManager.Instance.GetQuality().glowFadeDistanceSqr;
    }
  }

  IEnumerator UpdateCoroutine()
  {
    glowRenderer.enabled = false;

    // For example, with updateInFrames 6, instance 13 waits 1 frame and then checks every 6
    // frames. updateInFrames must be above zero, because the modulo divides by it.
    int waitFrames = uniqueNumber % updateInFrames;
    for (int i = 0; i < waitFrames; i++)
    {
      yield return null;
    }
    while (true)
    {
      // If there is no controller or camera, the check is skipped but the loop keeps waiting, so
      // the glow picks up a camera that appears later.
      if (GameController.Instance != null && GameController.Instance.cameraController.gameCamera != null)
      {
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
    // With fade 95 and max 100, a squared distance of 97.5 gives an InverseLerp of 0.5 and an
    // alpha of 0.5. Anything under 95 gives full alpha.
    if (distanceToCameraSq < glowMaxDistance)
    {
      glowRenderer.enabled = true;
      float fadeAlpha = 1.0f - Mathf.InverseLerp(glowFadeDistance, glowMaxDistance, distanceToCameraSq);

      materialColor.a = fadeAlpha;
      // Renderer.material returns a per-renderer material instance, so this alpha change does not
      // affect other glows.
      glowRenderer.material.color = materialColor;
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
  }
}
