/*
 * Checkpoint plays its "Activate" trigger and its particle when activated. CheckpointData holds an
 * integer value, which is zero by default or converted to int from the config data.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Checkpoint : MonoBehaviour
{
  public Animator animator;
  public ParticleSystem particle;

  void Awake()
  {

  }

  public void Activate()
  {
    animator.SetTrigger("Activate");
    particle.Play();
  }
}

[Serializable]
public class CheckpointData
{
  public int checkpointValue;

  public CheckpointData()
  {
    checkpointValue = 0;
  }

  public CheckpointData(Config.XCheckpointData xdata)
  {
    this.checkpointValue = (int)xdata.CheckpointValue;
  }
}
