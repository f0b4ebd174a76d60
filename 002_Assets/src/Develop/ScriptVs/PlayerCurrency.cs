/*
 * Shows the player's coin and diamond counts from SaveManager in two labels. They refresh once on
 * enable and again on each onCurrencyChanged event; the handler is removed on disable, so a
 * disabled component gets no updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCurrency : MonoBehaviour
{
    public Text coinsText;
    public Text diamondsText;

    void OnEnable()
    {
        ShowCurrency();
        SaveManager.onCurrencyChanged += ShowCurrency;
    }

    void OnDisable()
    {
        SaveManager.onCurrencyChanged -= ShowCurrency;
    }

    void OnDestroy()
    {
        coinsText = null;
        diamondsText = null;
    }

    private void ShowCurrency()
    {
        coinsText.text = SaveManager.Instance.coins.ToString();
        diamondsText.text = SaveManager.Instance.diamonds.ToString();
    }
}
