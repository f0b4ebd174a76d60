/*
 * Declares an empty MonoBehaviour component with no fields, methods or callbacks.
 */
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

public class LevelEditorSpline : MonoBehaviour
{
}
