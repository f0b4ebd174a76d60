/*
 * Holds splash images and a particle system; EndSplasAnimationEvent passes the main image to
 * endAnimationEvent subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
    public Image main;
    public Image small;
    public ParticleSystem particle;
    public Action<Image> endAnimationEvent = (Image a) => { };

    public void EndSplasAnimationEvent()
    {
        this.endAnimationEvent(main);
    }
}
