/*
 * Shows up to three boost items (double score, double coins and revive) with their remaining time,
 * and a description popup for a clicked item. mItems, mEffectTypes and itemTimeTexts share one
 * index per button. FreshView rebuilds item visibility on enable and whenever ItemsSave raises
 * obtainItems, and Update refreshes the timers every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.GameMain;

public class UIItemsWithEffect : MonoBehaviour
{
    public Button doubleScore;
    public Button doubleCoins;
    public Button freeRevive;

    public Text[] itemTimeTexts;
    public RectTransform description;
    public Text itemNameText;
    public Text itemDescriptionText;

    private ItemsSave mSave;
    private EffectType[] mEffectTypes = new EffectType[] { EffectType.doubleScore, EffectType.doubleCoins, EffectType.revivable};
    private GameObject[] mItems = new GameObject[3];
    /// <summary>
    /// -1 means no item is selected; FreshView resets it to -1.
    /// </summary>
    private int mSelected = -1;
    private int mTimeCount = 5;

    private void Awake()
    {
        mItems[0] = doubleScore.transform.parent.gameObject;
        mItems[1] = doubleCoins.transform.parent.gameObject;
        mItems[2] = freeRevive.transform.parent.gameObject;

        mSave = SaveDataManager.singleton.itemsSave;

        doubleScore.onClick.AddListener(delegate ()
        {
            ClickItem(0);
        });
        doubleCoins.onClick.AddListener(delegate ()
        {
            ClickItem(1);
        });
        freeRevive.onClick.AddListener(delegate ()
        {
            ClickItem(2);
        });
    }

    private void OnEnable()
    {
        FreshView();
        mSave.obtainItems += FreshView;
    }

    private void OnDisable()
    {
        mSave.obtainItems -= FreshView;
    }

    private void Update()
    {
        for (int i = 0; i < mItems.Length; i++)
        {
            // Hidden items are skipped, so an item that runs out stays hidden until FreshView runs
            // again.
            if (!mItems[i].activeSelf)
            {
                continue;
            }

            uint time = mSave.GetItemTimeLeft(mEffectTypes[i]);
            // time is unsigned, so this branch is taken only when it is exactly zero.
            if (time <= 0)
            {
                mItems[i].SetActive(false);
                continue;
            }

            mItems[i].SetActive(true);
            itemTimeTexts[i].text = PublicMethods.singleton.TimeToString(time);
        }
    }

    private void ClickItem(int index)
    {
        // Clicking the selected item again toggles the popup; clicking a different item shows its
        // popup and selects it.
        if (index == mSelected)
        {
            if (description.gameObject.activeSelf)
            {
                description.gameObject.SetActive(false);
            }
            else
            {
                ShowItemDescription(index);
            }
        }
        else
        {
            ShowItemDescription(index);
            mSelected = index;
        }        
    }

    private void ShowItemDescription(int index)
    {
        // Follows a config chain from effect type to spell-effect entry, to tool entry, to item
        // entry. A missing earlier entry returns and leaves the popup as it was, while a missing
        // item entry hides it.
        var cfgSpellEffectItem = Game.DataSpell_effectManager.Instance.GetDataByEffectType((int)mEffectTypes[index]);
        if (cfgSpellEffectItem == null)
        {
            return;
        }

        var cfgToolItem = Game.DataToolManager.Instance.GetDataByEffectType(cfgSpellEffectItem.EffectType);
        if (cfgToolItem == null)
        {
            return;
        }

        var cfgItem = Game.DataItemManager.Instance.GetDataByItemId(cfgToolItem.ItemId);
        if (cfgItem == null)
        {
            description.gameObject.SetActive(false);
            return;
        }

        int effectIndex = mSave.GetEffectTypeIndex(mEffectTypes[index]);
        if (effectIndex == -1)
        {
            return;
        }

        itemNameText.text = GameManager.singleton.GetUniformString(cfgItem.Name);
        itemDescriptionText.text = GameManager.singleton.GetUniformString(cfgItem.Desc);
        // Placed by the effect's slot index from the save; for example, index 2 gives x = -400 +
        // 140 = -260.
        description.anchoredPosition = new Vector2(-400 + effectIndex * 70, 160);
        description.gameObject.SetActive(true);

        // The counter starts at 5 and drops once per tick. The tick that finds it at 0 hides the
        // popup and destroys the named timer, so the popup closes on the sixth tick.
        mTimeCount = 5;
        TimerManager.Instance.AddRepeatTimer("ItemDescription", 1, () =>
        {           
            if (mTimeCount == 0)
            {
                TimerManager.Instance.DestroyTimer("ItemDescription");
                description.gameObject.SetActive(false);
                return;
            }
            mTimeCount--;
        });
    }

    private void FreshView()
    {
        // Clears the selection and the popup, hides every item, then shows each item whose
        // remaining time is nonzero.
        mSelected = -1;
        description.gameObject.SetActive(false);

        for (int i = 0; i < mItems.Length; i++)
        {
            mItems[i].SetActive(false);
        }

        if (mSave == null)
        {
            return;
        }

        for(int j=0; j<mEffectTypes.Length; j++)
        {
            mItems[j].SetActive(mSave.GetItemTimeLeft(mEffectTypes[j]) != 0);
        }
    }
}
