/*
 * Replaces the color button list with an empty one in Awake, dropping any list set in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerForCharacter : MonoBehaviour
{
    public List<Button> colorbuttonList;

    private void Awake()
    {
        colorbuttonList = new List<Button>();
    }
}
