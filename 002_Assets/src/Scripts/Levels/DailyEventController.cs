using UnityEngine;

/// <summary>
/// Present in the scene while a daily challenge or an endless run is played.
/// </summary>
public class DailyEventController : MonoBehaviour
{
}
