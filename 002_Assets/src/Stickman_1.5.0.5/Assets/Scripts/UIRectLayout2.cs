/*
 * Declares UIRectLayout as a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class UIRectLayout : MonoBehaviour {
}
