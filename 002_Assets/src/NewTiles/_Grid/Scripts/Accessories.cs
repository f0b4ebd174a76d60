/*
 * Serializable data record with no methods, so Unity shows it in the Inspector wherever it is used
 * as a field. It holds visible settings such as the move flags, objects to hide, a spot, per-axis
 * ranges and spring speeds. Fields hidden from the Inspector hold the prefab, spawned instance,
 * original position and rotation, speeds and a color helper.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Accessories {
    public bool movable = false;
    public bool rotateToCenter = false;
    [HideInInspector]
    public GameObject Prefab;
    [HideInInspector]
    public GameObject instancedObject;
    public GameObject[] objToHide;
    [Space]
    public GameObject Spot;
    [HideInInspector]
    public AccessoriesMoveType moveType;
    [HideInInspector]
    public Vector3 origPos;
    [HideInInspector]
    public Quaternion origRot;
    [HideInInspector]
    public Vector3 newPos;
    public Vector2 springBackTime;
    [HideInInspector]
    public float _speed, _springSpeed;
    [Header("X-axis move range")]
    public Vector2 XRange;
    [Header("Y-axis move range")]
    public Vector2 YRange;
    [Header("Z-axis move range")]
    public Vector2 ZRange;
    public Vector2 springSpeed = new Vector2(30f, 50f);
    public List<MovableChilds> movableChilds = new List<MovableChilds>();
    [HideInInspector]
    public AccessoryColorHelper accHelper;
    [HideInInspector]
    public bool notCloth = true;
}
