/*
 * Spawns two StartMachine copies from the prefab, one at the level's start position and one at its
 * end. It then reacts to GameController events: on initialization the start machine comes in full,
 * and when the ball finishes the end machine comes in empty. For a restart, call ReInitForRestart
 * first and then Initialize(true), which respawns the machines without subscribing again.
 */
using UnityEngine;

public class StartMachineController : MonoBehaviour
{
  public StartMachine machinePrefab;

  StartMachine startMachine;
  StartMachine endMachine;

  /// <summary>
  /// Both accessors need Initialize to have run; endMachineSpawnPoint dereferences endMachine
  /// directly.
  /// </summary>
  public StartMachine _endMachine { get { return endMachine; } }

  public Vector3 endMachineSpawnPoint { get { return endMachine.spawnPoint.transform.position; } }

  public void Initialize(bool isRestarted = false)
  {
    startMachine = SpawnMachine(GameController.Instance.levelController.level.LevelData.StartPosition);
    endMachine = SpawnMachine(GameController.Instance.levelController.level.LevelData.EndPosition);

    // Subscriptions happen only on the first call, so handlers are never added twice. Because the
    // handlers read the fields, they act on whichever machines were spawned last.
    if (!isRestarted)
    {
      GameController.Instance.onBallFinished += OnBallFinished;
      GameController.Instance.onInitialized += OnInitialized;
    }
  }

  /// <summary>
  /// Leaves both fields null until Initialize runs again, so events arriving in between would find
  /// no machine.
  /// </summary>
  public void ReInitForRestart()
  {
    Destroy(startMachine.gameObject);
    Destroy(endMachine.gameObject);
    startMachine = null;
    endMachine = null;
  }

  void OnInitialized()
  {
    DropDownBall(false);
  }

  public void DropDownBall(bool skipIntroAnim)
  {
    startMachine.ComeInFull();
    if (skipIntroAnim) SkipIntroAnim();
  }

  public void SkipIntroAnim()
  {
    startMachine.SkipIntroAnim();
  }

  void OnBallFinished()
  {
    endMachine.ComeInEmpty();
  }

  /// <summary>
  /// Parents the copy under this object, resets its scale to one, and places it using the world
  /// coordinates the level gives for that grid position.
  /// </summary>
  StartMachine SpawnMachine(Position position)
  {
    StartMachine newStartMachine = Instantiate(machinePrefab);
    newStartMachine.transform.SetParent(transform);
    newStartMachine.transform.localScale = Vector3.one;
    Level.WorldCoords worldCoords = GameController.Instance.levelController.level.GetWorldCoordsForPosition(position);
    newStartMachine.transform.position = worldCoords.position;
    newStartMachine.transform.rotation = worldCoords.rotation;

    return newStartMachine;
  }
}
