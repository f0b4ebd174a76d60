/*
 * Marks a camera with its scroll-band index and editor module.
 */
using UnityEngine;

public class CameraWindow: MonoBehaviour
{
    public int layer;
    public SelectedModule module;
}
