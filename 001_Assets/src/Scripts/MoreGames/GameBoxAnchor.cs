using UnityEngine;

namespace FenleMex
{
    // Marks the sample game box the list's boxes are cloned from; the clones drop it.
    public class GameBoxAnchor : MonoBehaviour
    {
    }
}
