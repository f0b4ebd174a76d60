/*
 * Forwards Fortyog to the static onFortyogas delegate, which starts as a no-op.
 */
using UnityEngine;

public class StartMachineAnimationController : MonoBehaviour
{
  public static System.Action onFortyogas = () => { };
  public void Fortyog()
  {
    onFortyogas();
  }
}
