/*
 * Swaps each object's material after a delay staggered by creation order, then asks its Batchable
 * to re-register.
 */
using UnityEngine;
using System.Collections;

public class MaterialChangeTest : MonoBehaviour {

    private static int ID;
    private int id;

    public Material otherMat;

    Batchable b;
    MeshRenderer renderer;
    void Awake()
    {
        // The nth instance to wake waits n × 0.2 s, so the fourth waits 0.6 s.
        id = ID++;
        renderer = GetComponent<MeshRenderer>();
        b = GetComponent<Batchable>();
        StartCoroutine(ChangeMat());

    }
    IEnumerator ChangeMat()
    {
        yield return new WaitForSeconds(id * 0.2f);
        renderer.sharedMaterial = otherMat;
        b.OnObjectChanged();
    }
}
