/*
 * Declares an empty class with no members and no permission logic.
 */
using UnityEngine;

public class IosPermissions
{
}
