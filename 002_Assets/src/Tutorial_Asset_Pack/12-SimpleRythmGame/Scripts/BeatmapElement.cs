/*
 * Serializable beat record pairing a time with an index, which is -1 when omitted, plus readable
 * text.
 */
using System;
using UnityEngine;

[Serializable]
public class Beat
{
    public float time;
    public int index;

    public Beat(float time, int index = -1)
    {
        this.time = time;
        this.index = index;
    }

    public override string ToString()
    {
        return string.Format("Beat[time: {0}, index: {1}]", time, index);
    }
}
