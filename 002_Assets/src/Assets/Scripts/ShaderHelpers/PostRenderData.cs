using System;
using UnityEngine;

/// <summary>
/// The full-screen overlay PostRenderEffect draws after its camera renders: a texture and a drops texture with their
/// colours, and how the drops texture moves (a step through its texSegmentsX by texSegmentsY atlas every texSegmentTime,
/// or a continuous scroll at animSpeed and animSpeed2).
/// </summary>
[Serializable]
public class PostRenderData
{
    public Texture texture;
    public Color color = Color.white;

    public Texture textureDrops;
    public Color colorDrops = Color.white;

    public AnimType animType = AnimType.none;
    public int texSegmentsX = 1;
    public int texSegmentsY = 1;
    public float texSegmentTime = 0.1f;
    public Vector3 animSpeed;
    public Vector3 animSpeed2;
}
