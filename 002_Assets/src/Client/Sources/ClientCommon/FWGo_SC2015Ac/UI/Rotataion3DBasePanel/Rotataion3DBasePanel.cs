using UnityEngine;
using ALLETOR.GuiManager;
using System.Collections.Generic;

public class Rotataion3DBasePanel : ElvizoPanel {

    #region Variable declaration

    /// <summary>	
    /// The center point.	
    /// </summary>	
    public Transform centerPoint;
    /// <summary>
    /// The parent for item prefabs.
    /// </summary>
    public GameObject itemParentPrefab;
    /// <summary>
    /// The debug item list.
    /// </summary>	
    public List<GameObject> debugItemList;
    /// <summary>
    /// R selector radius.
    /// </summary>
    public float rSelectorRadius = 500;

    #endregion


    #region Private method

    /// <summary>	
    /// Awake this instance.
    /// </summary>
    protected virtual void Awake()
    {
        Initialize();
    }

    /// <summary>	
    /// Initialize this instance.
    /// </summary>
    void Initialize()
    {
        Init();

        // Items are spread evenly around the circle, for example 4 items at 0, 90, 180 and 270
        // degrees. An empty list gives no iterations.
        float degreeToRotate = 360f / debugItemList.Count;
        for (int i = 0; i < debugItemList.Count; i++)
        {
            // Each item gets its own pivot cloned from the template, so rotating the pivot swings
            // the item around centerPoint.
            GameObject ntem = GameObject.Instantiate(itemParentPrefab);
            ntem.transform.SetParent(itemParentPrefab.transform.parent);
            ntem.transform.position = centerPoint.position;
            ntem.transform.localRotation = centerPoint.localRotation;
            debugItemList[i].transform.SetParent(ntem.transform);
            // The item sits rSelectorRadius units behind the pivot. The pivot's rotation then
            // places it on the circle.
            debugItemList[i].transform.localPosition = new Vector3(0, 0, -rSelectorRadius);
            ntem.transform.Rotate(Vector3.up, degreeToRotate * i);
        }
        // The template is hidden only after cloning, so the clones stay active.
        itemParentPrefab.gameObject.SetActive(false);
    }

    #endregion
}
