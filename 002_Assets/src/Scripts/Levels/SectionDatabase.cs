using UnityEngine;

/// <summary>
/// The prefab that holds the segment tables of the endless and daily levels (a <see cref="SegmentDatabase"/>).
/// </summary>
public class SectionDatabase : MonoBehaviour
{
}
