/*
 * Plays the start and end machine sequences by firing Animator triggers, moving the camera through
 * GameController and starting or stopping particle systems. Most public methods only forward a
 * single call. The exceptions are ComeInFull and ComeInEmpty, which also start a coroutine that
 * turns the machine toward the game camera. The camRoutine field lets each new turn cancel the
 * previous one.
 */
using UnityEngine;
using System.Collections;

public class StartMachine : MonoBehaviour
{
  public Animator animator;
  private const string comeFull = "full";
  private const string comeEmpty = "empty";
  private const string emptyOut = "emptyOut";
  private const string skipIntro = "skipIntro";

  public ParticleSystem splashParticle;
  public ParticleSystem suckInParticle;
  public Transform spawnPoint;
  public float rotationOffset;

  /// <summary>
  /// Holds the running turn coroutine, so that TurnCamera can stop it before starting another and
  /// two lerps never fight over the rotation.
  /// </summary>
  IEnumerator camRoutine;

  public void ComeInFull()
  {
    TurnCamera();
    GameController.Instance.cameraController.CameraLerpPos(new Vector3(-3, 2, -3), new Vector3(.5f, .5f, 0), 50);
    animator.SetTrigger(comeFull);
  }

  public void ComeInEmpty()
  {
    TurnCamera();
    animator.SetTrigger(comeEmpty);
    GameController.Instance.cameraController.CameraLerpPos(new Vector3(-3, 2, -3), new Vector3(-2, 1, 0), 20);
  }

  public void GoOutEmpty()
  {
    animator.SetTrigger(emptyOut);
  }

  public void SkipIntroAnim()
  {
    Debuger.Log(LOGID.Old, "SkipIntroAnim");
    animator.SetTrigger(skipIntro);
    // Skipping also tells the ball to skip its intro, so the machine and the ball stay in step.
    GameController.Instance.ballController.ball.SkipIntro();
  }

  public void GameControllerDropBall()
  {
    GameController.Instance.DropDownBall();
  }

  public void RotateShootPS()
  {
    splashParticle.Play();
  }

  public void BallSuckin()
  {
    StartCoroutine(GameController.Instance.ballController.ball.Outro());
  }

  public void Suckin()
  {
    suckInParticle.Play();
  }

  public void StopSuckin()
  {
    suckInParticle.Stop();
  }

  /// <summary>
  /// With toCam false the target becomes Quaternion.identity. The callers in this class always pass
  /// the default of true.
  /// </summary>
  void TurnCamera(bool toCam = true)
  {
    if (camRoutine != null) StopCoroutine(camRoutine);

    camRoutine = ITurnToCamera(toCam);
    StartCoroutine(camRoutine);
  }

  /// <summary>
  /// Used only by ITurnToCamera. It is reset at the start of each turn, and only one turn runs at a
  /// time.
  /// </summary>
  float timer;

  public IEnumerator ITurnToCamera(bool toCam = true)
  {
    Quaternion tempRot = Quaternion.LookRotation(GameController.Instance.cameraController.gameCamera.transform.position - transform.position);
    // Keeps only the yaw, plus rotationOffset, so the machine turns about the vertical axis
    // without tilting toward the camera's height.
    tempRot.eulerAngles = new Vector3(0, tempRot.eulerAngles.y + rotationOffset, 0);
    if (!toCam) tempRot = Quaternion.identity;

    timer = 0;
    // The timer grows by half of the frame time, so a turn lasts about two seconds, which is
    // around 120 frames at 60 fps. Because each step lerps from the current rotation with a
    // growing t, the motion eases out and reaches the target when t hits 1.
    while (timer < 1)
    {
      timer += Time.deltaTime * .5f;
      transform.rotation = Quaternion.Lerp(transform.rotation, tempRot, timer);
      yield return null;
    }
  }
}
