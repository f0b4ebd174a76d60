/*
 * Drives one cell of a horizontally scrolling avatar picker. Show binds the cell to a DataAvatar
 * and reads its unlocked, in-use and new state from AccountDataManager and PVESave. It also
 * subscribes to the manager's avatar-modified and avatar-unlocked events. While isStill is false,
 * Update scales the cell between 1 and 1.2 according to how close it is to the visible center, and
 * repositions its badges. Cells that leave that range return to their Reset look. SelectedStart
 * gives the full-size look to the cell whose index matches the account's avatarIndex. The code
 * expects rect's parent to be a fixed-width slot and the slot's parent to be the scrolled content.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarItem : MonoBehaviour
{
    public Image iconImage;
    public Image stateBgImage;
    public Image stateImage;
    public GameObject frame;
    public GameObject newUnlocked;
    public RectTransform angle;
    public RectTransform rect;

    [HideInInspector]
    public bool isUnlocked;
    [HideInInspector]
    public bool inUsing;
    [HideInInspector]
    public bool isStill = true;

    const float defaultScale = 1f;
    /// <summary>
    /// Equals the scale Update reaches at the center. Its inverse, 10/12, is the badge scale that
    /// SelectedStart hard-codes.
    /// </summary>
    const float maxScale = 1.2f;

    RectTransform mParent;
    RectTransform mContect;
    /// <summary>
    /// Width of the parent slot; it sets the scrolling distance over which the scale changes.
    /// </summary>
    float mDistance;
    bool mInitialiazed;
    bool mIsNew;
    int mIndex;
    Game.DataAvatar mData;
    PVESave mSave;

    void Update()
    {
        if (!mInitialiazed)
        {
            return;
        }
        if (isStill)
        {
            return;
        }
        // Uses the slot's left edge, compared against -content.x as the center. The cell resets
        // once it is half a slot width or more to either side. Example: width 200 and content x
        // -400 give center 400, leftRange 500 and rightRange 300.
        float parentX = mParent.anchoredPosition.x - 0.5f * mDistance;
        float leftRange = 0.5f * mDistance - mContect.anchoredPosition.x;
        float rightRange = -0.5f * mDistance - mContect.anchoredPosition.x;
        if (parentX >= leftRange || parentX <= rightRange)
        {
            Reset();
            return;
        }
        float radio = 0;
        float rightX = -mContect.anchoredPosition.x;
        // radio falls linearly from 1 at the center to 0 at either bound. With the numbers above,
        // parentX 450 gives (500-450)/(500-400) = 0.5, so the scale is 1.1.
        if (parentX >= rightX && parentX < leftRange)
        {
            radio = (leftRange - parentX) / (leftRange - rightX);
        }
        else
        {
            radio = (parentX - rightRange) / (rightX - rightRange);
        }

        float scale = defaultScale + radio * (maxScale - defaultScale);
        rect.localScale = new Vector3(scale, scale);

        if (inUsing)
        {
            angle.gameObject.SetActive(true);
            newUnlocked.SetActive(false);
            stateBgImage.gameObject.SetActive(true);
            stateBgImage.enabled = true;
        }
        else if (mIsNew)
        {
            angle.gameObject.SetActive(false);
            newUnlocked.SetActive(true);
            stateBgImage.gameObject.SetActive(false);
        }
        else
        {
            newUnlocked.SetActive(false);
            if (isUnlocked)
            {
                angle.gameObject.SetActive(false);
                stateBgImage.gameObject.SetActive(false);
            }
            else
            {
                angle.gameObject.SetActive(true);
                stateBgImage.gameObject.SetActive(true);
                stateBgImage.enabled = true;
                stateImage.gameObject.SetActive(true);
            }
        }

        // Badges slide from the Reset offsets (23 and 10) to the SelectedStart offsets (30 and 17)
        // as radio goes from 0 to 1.
        angle.anchoredPosition = new Vector2(23f + 7f * radio, 23f + 7f * radio);

        frame.SetActive(true);
        // Badges are scaled by 1/scale so they keep their on-screen size while the cell grows.
        newUnlocked.transform.localScale = new Vector3(1f / scale, 1f / scale);
        stateBgImage.rectTransform.anchoredPosition = new Vector2(10f + 7f * radio, 10f + 7f * radio);
        stateBgImage.transform.localScale = new Vector3(1f / scale, 1f / scale);
    }

    public void Show(Game.DataAvatar aData, int index)
    {
        // Captures the slot and content transforms that Update measures against; Show must run
        // before Update does any work.
        mParent = rect.parent.GetComponent<RectTransform>();
        mContect = mParent.parent.GetComponent<RectTransform>();

        mSave = SaveDataManager.singleton.PVESave;
        mData = aData;
        mDistance = mParent.sizeDelta.x;
        mData = aData;
        mIndex = index;
        isUnlocked = AccountDataManager.singleton.HasAvatar((int)(aData.AvatarId));
        inUsing = AccountDataManager.singleton.avatarId == aData.AvatarId;
        mIsNew = mSave.avatarsNewUnlocked.Contains((int)(aData.AvatarId));

        iconImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(aData.IconPath);
        
        // The state background stays disabled until SelectedStart or a scrolling Update enables
        // it, so unselected cells show no badge backing.
        stateBgImage.enabled = false;
        if (inUsing)
        {
            isUnlocked = true;
            newUnlocked.SetActive(false);
            stateBgImage.gameObject.SetActive(true);

            stateImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite("ForAccountSpritesChange/account_icon_yes");
            stateImage.SetNativeSize();
            stateImage.gameObject.SetActive(true);
        }
        else if (mIsNew)
        {
            newUnlocked.SetActive(true);
            stateBgImage.gameObject.SetActive(false);
        }
        else
        {
            newUnlocked.SetActive(false);
            if (isUnlocked)
            {
                stateBgImage.gameObject.SetActive(false);
            }
            else
            {
                stateBgImage.gameObject.SetActive(true);

                stateImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite("ForAccountSpritesChange/account_icon_lock");
                stateImage.rectTransform.sizeDelta = new Vector2(18f, 24f);
                stateImage.gameObject.SetActive(true);
            }
        }

        mInitialiazed = true;
        // Only the cell whose list index equals the account's avatarIndex starts in the enlarged
        // look.
        if (mIndex == AccountDataManager.singleton.avatarIndex)
        {
            SelectedStart();
        }
        gameObject.SetActive(true);

        // These handlers refresh the cell when the account's avatar is changed or unlocked
        // elsewhere.
        AccountDataManager.singleton.onAvatarModified += OnAvatarApplied;
        AccountDataManager.singleton.onAvatarUnlocked += OnAvatarUnlocked;
    }

    void OnEnable()
    {
        // Nothing happens before Show has bound data. Afterwards, each re-enable restores either
        // the selected look or the Reset look.
        if (!mInitialiazed)
        {
            return;
        }
        if (mIndex == AccountDataManager.singleton.avatarIndex)
        {
            SelectedStart();
        }
        else
        {
            Reset();
        }
    }

    void SelectedStart()
    {
        // Applies the values Update reaches at radio 1: scale 1.2, badges at 30 and 17, and badge
        // scale 10/12.
        rect.localScale = new Vector3(maxScale, maxScale);
        frame.SetActive(true);
        if (inUsing)
        {
            angle.anchoredPosition = new Vector2(30f, 30f);
            angle.gameObject.SetActive(true);
            newUnlocked.SetActive(false);
            stateBgImage.enabled = true;
            stateBgImage.rectTransform.anchoredPosition = new Vector2(17f, 17f);
            stateBgImage.transform.localScale = new Vector3(10f/12f, 10f/12f);
            stateBgImage.gameObject.SetActive(true);
        }
        else if (mIsNew)
        {
            angle.gameObject.SetActive(false);
            newUnlocked.SetActive(true);
            newUnlocked.transform.localScale = new Vector3(10f/12f, 10f/12f);
            stateBgImage.gameObject.SetActive(false);
        }
        else
        {
            newUnlocked.SetActive(false);
            if (isUnlocked)
            {
                stateBgImage.gameObject.SetActive(false);
            }
            else
            {
                stateBgImage.enabled = true;
                stateBgImage.rectTransform.anchoredPosition = new Vector2(17f, 17f);
                stateBgImage.transform.localScale = new Vector3(10f/12f, 10f/12f);
                stateBgImage.gameObject.SetActive(true);
            }
        }
    }

    void OnAvatarUnlocked(int avatarId)
    {
        // The unlock event is broadcast to every cell, so only the cell with the matching id
        // reacts.
        if (avatarId != mData.AvatarId)
        {
            return;
        }
        isUnlocked = true;
        // A freshly unlocked avatar is marked new and shown enlarged until OnAvatarSelected clears
        // the new mark.
        mIsNew = true;

        SelectedStart();
    }

    void OnAvatarApplied()
    {
        // Recomputed on every avatar change, so the previously used cell loses its in-use badge
        // and the new one gains it.
        inUsing = (int)AccountDataManager.singleton.avatarId == mData.AvatarId;

        if (inUsing)
        {
            angle.gameObject.SetActive(true);
            SelectedStart();

            stateImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite("ForAccountSpritesChange/account_icon_yes");
            stateImage.SetNativeSize();
            stateImage.gameObject.SetActive(true);
            // Applying an avatar also clears its new mark and tells the account manager it has
            // been checked.
            OnAvatarSelected();
        }
        else
        {
            if (mIsNew)
            {
                angle.gameObject.SetActive(false);
                newUnlocked.SetActive(true);
                stateBgImage.gameObject.SetActive(false);
            }
            else
            {
                newUnlocked.SetActive(false);
                if (isUnlocked)
                {
                    stateBgImage.gameObject.SetActive(false);
                }
                else
                {
                    stateBgImage.enabled = true;
                    stateBgImage.gameObject.SetActive(true);

                    stateImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite("ForAccountSpritesChange/account_icon_lock");
                    stateImage.rectTransform.sizeDelta = new Vector2(18f, 24f);
                    stateImage.gameObject.SetActive(true);
                }
            }

            // Cells that are not in use shrink back to the default look after their badges are
            // updated.
            Reset();
        }
    }

    public void OnAvatarSelected()
    {
        // Runs only once per new unlock; later calls return early because mIsNew is already false.
        if (!mIsNew)
        {
            return;
        }
        mIsNew = false;
        AccountDataManager.singleton.CheckAvatar((int)(mData.AvatarId));
        newUnlocked.SetActive(false);
    }

    void Reset()
    {
        // Restores the values that Update uses at radio 0, matching the unselected layout.
        rect.localScale = new Vector3(defaultScale, defaultScale);
        angle.gameObject.SetActive(false);
        angle.anchoredPosition = new Vector2(23f, 23f);
        frame.SetActive(false);
        stateBgImage.enabled = false;
        stateBgImage.rectTransform.anchoredPosition = new Vector2(10f, 10f);
        stateBgImage.rectTransform.localScale = Vector3.one;
    }
}
