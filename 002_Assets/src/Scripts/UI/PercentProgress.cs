/*
 * Shows level progress as a whole-number percentage label, and hides itself at start in PVP mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using Client.GameMain;

public class PercentProgress : MonoBehaviour {

    public Text percentageText;	

    void Start()
    {
        if (GameManager.singleton.IsPVPMode())
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    public void SetProgress(int tileIndex, int levelLenght)
    {        
        // Example: tile 37 of 150 gives 24.67, which rounds to 25%.
        int percent = Mathf.RoundToInt((float)tileIndex / (float)levelLenght * 100f);
        percentageText.text = percent.ToString() + "%";
    }

    public void SetProgress(float progress)
    {
        // Progress is a fraction, so 0.456 shows as 46%.
        int percent = Mathf.RoundToInt(progress * 100f);
        percentageText.text = percent.ToString() + "%";
    }

    public void SetColor(Color color)
    {
        percentageText.color = color;
    }
}
