/*
 * Declares an empty component class with no fields, methods or behaviour.
 */
using UnityEngine;


public class UnityMenuCommands : MonoBehaviour {
}
