/*
 * Each time the panel is enabled, it fills its texts with the server coin and diamond counts and
 * with owned-of-total counts for characters and achievements, such as "12/40". The texts are not
 * refreshed while the panel stays enabled.
 */
using UnityEngine;
using UnityEngine.UI;

using Game;

public class UIPlayerData : MonoBehaviour
{
    public Text coinsText;
    public Text gemsText;
    public Text charactersText;
    public Text achievementsText;

    public Button applyButton;

    private void OnEnable()
    {
        coinsText.text = AccountDataManager.singleton.coinsFromServer.ToString();
        gemsText.text = AccountDataManager.singleton.diamondsFromServer.ToString();
        charactersText.text = DataCoverManager.singleton.charactersCount + "/" + DataCharacterManager.Instance.Count;
        achievementsText.text = AchievementsDataManager.singleton.completedAchievementsCount + "/" + DataAchievementManager.Instance.Count;
    }
}
