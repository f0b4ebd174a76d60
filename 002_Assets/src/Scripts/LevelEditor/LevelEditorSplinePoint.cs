/*
 * Declares an empty MonoBehaviour component with no fields, methods or callbacks.
 */
using UnityEngine;

public class LevelEditorSplinePoint : MonoBehaviour {
}
