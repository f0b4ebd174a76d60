/*
 * Drives the combo pop-up. Each ShowCombo call restarts a 0.5-second display window, picks an
 * entry animation from the count, chooses a style tier and builds the number from up to three
 * digit sprites. Update watches the clock and the animator. It plays the exit animation once the
 * window has passed and deactivates the object when the animator reaches its Finish state. The
 * child references both methods use are looked up once in Start.
 */
using Client;
using Client.GameMain;
using Client.UI.UICommon;
using UnityEngine;


/// <summary>
/// 连击的光效特效
/// </summary>
public class ComboEffectItem : MonoBehaviour {

	/// <summary>
	/// Set once the exit animation has started, so Update plays it only once per combo; ShowCombo
	/// clears it again.
	/// </summary>
	bool is_exiting = false;

	private Animator mTextAnimator;
	private Transform mEffect2;
	private Transform mEffect3;
	private IXUISprite mSpriteTitle;
	private IXUISprite mSpriteMulti;
	private IXUISprite mSpriteHundred;
	private IXUISprite mSpriteTen;
	private IXUISprite mSpriteUnit;

	/// <summary>
	/// Unscaled time of the last ShowCombo call; each new combo moves the exit back by restarting
	/// this.
	/// </summary>
	private float comboEffectTime;

	/// <summary>
	/// The cached references are assigned only here, so ShowCombo needs Start to have run before
	/// its first call.
	/// </summary>
	void Start()
    {
        mEffect2 = transform.Find("Effect2");
        mEffect3 = transform.Find("Effect3");
        mSpriteTitle = transform.Find("SpriteComboBg/SpriteComboTitle").GetComponent<IXUISprite>();
        mSpriteMulti = transform.Find("SpriteComboBg/SpriteComboMulti").GetComponent<IXUISprite>();
        mSpriteHundred = transform.Find("SpriteComboBg/GroupComboNum/SpriteComboHundred").GetComponent<IXUISprite>();
        mSpriteTen = transform.Find("SpriteComboBg/GroupComboNum/SpriteComboTen").GetComponent<IXUISprite>();
        mSpriteUnit = transform.Find("SpriteComboBg/GroupComboNum/SpriteComboUnit").GetComponent<IXUISprite>();
        mTextAnimator = transform.Find("SpriteComboBg").GetComponent<Animator>();
    }

	void Update()
	{
		if (this.gameObject.activeInHierarchy)
		{
            // When layer 0 reaches Finish, the exit animation has played out, so the whole item is
            // hidden until the next combo.
            if(mTextAnimator.GetCurrentAnimatorStateInfo(0).IsName("Finish"))
            {
                this.gameObject.SetActive(false);
                return;
            }
            // 持续时间为0.5秒后退出动画
            if (Time.unscaledTime - comboEffectTime > 0.5f && !is_exiting)
            {
                // Unscaled time keeps the 0.5-second window independent of Time.timeScale.
                is_exiting = true;
                mTextAnimator.Play( "ComboAlphaExit" );
            }
        }
    }
	
	public void ShowCombo(int comboCnt)
	{
		is_exiting = false;
		comboEffectTime = Time.unscaledTime;
		this.gameObject.SetActive(true);
        string path;

        // A count of 2 plays the entry animation. Counts of 5 and 10 play the style-change
        // animation as the tier switches. Every other count re-emphasises the number.
        if (2 == comboCnt) {
			mTextAnimator.Play( "ComboAlphaEnter" );
		}
		else if ((5 == comboCnt) || ( 10 == comboCnt))
		{
			mTextAnimator.Play( "ComboTypeChange" );
		}
		else {
			mTextAnimator.Play( "ComboNumberEmphasis" );
		}


        // All digits and tier effects are hidden first, so a shorter number or lower tier leaves
        // nothing behind from the previous combo; counts of 1 or less stop here with no digits.
        mSpriteHundred.CachedGameObject.SetActive(false);
        mSpriteTen.CachedGameObject.SetActive(false);
        mSpriteUnit.CachedGameObject.SetActive(false);
        mEffect2.gameObject.SetActive(false);
        mEffect3.gameObject.SetActive(false);

        if (comboCnt <= 1)
			return;

		// Tiers: 2–4 use the style-2 sprites, 5–9 use the same sprites plus Effect2, and 10 or
		// more use the style-3 sprites with Effect3. path is the prefix that each digit value is
		// appended to.
		if (comboCnt <= 4)
		{
            if (GameManager.singleton.IsShowChineseLogo())
            {
                mSpriteTitle.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_text_combo2C"));
            }
            else
            {
                mSpriteTitle.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_text_combo2"));
            }
            mSpriteMulti.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_number2_combox"));
            path = "ForIngameCombo/ingame_number2_combo";
        }
		else if (comboCnt <= 9)
		{
            if (GameManager.singleton.IsShowChineseLogo())
            {
                mSpriteTitle.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_text_combo2C"));
            }
            else
            {
                mSpriteTitle.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_text_combo2"));
            }
            mSpriteMulti.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_number2_combox"));
            mEffect2.gameObject.SetActive(true);
            path = "ForIngameCombo/ingame_number2_combo";
        }
        else
        {
            if (GameManager.singleton.IsShowChineseLogo())
            {
                mSpriteTitle.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_text_combo3C"));
            }
            else
            {
                mSpriteTitle.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_text_combo3"));
            }
            mSpriteMulti.SetSprite(GameManager.singleton.LoadSprite("ForIngameCombo/ingame_number3_combox"));
            mEffect3.gameObject.SetActive(true);
            path = "ForIngameCombo/ingame_number3_combo";
        }

        // Only the last three digits are drawn; for example 1234 shows as 234.
        int count = comboCnt % 1000;
		int hundred = count / 100;
		if (hundred > 0)
		{
			mSpriteHundred.CachedGameObject.SetActive(true);
			Sprite spr = GameManager.singleton.LoadSprite(path +hundred.ToString());
			mSpriteHundred.SetSprite(spr);
			mSpriteHundred.SpriteImage.SetNativeSize();
		}

		count = count % 100;
		int ten = count / 10;
		// The tens digit is also shown when a hundreds digit exists, so 105 becomes 1, 0, 5 rather
		// than 1, 5. For 7, both hundreds and tens stay hidden.
		if (ten > 0 || hundred > 0)
		{
			mSpriteTen.CachedGameObject.SetActive(true);
			Sprite spr = GameManager.singleton.LoadSprite(path + ten.ToString());
			mSpriteTen.SetSprite(spr);
			mSpriteTen.SpriteImage.SetNativeSize();
		}

		int unit = count % 10;
		// The units digit is always shown, including the 0 for counts such as 10.
		mSpriteUnit.CachedGameObject.SetActive(true);
        Sprite spr2 = GameManager.singleton.LoadSprite(path + unit.ToString());
        mSpriteUnit.SetSprite(spr2);
        mSpriteUnit.SpriteImage.SetNativeSize();
    }
}
