/*
 * Runs a purchase confirmation popup that states a price and lets the player confirm or back out.
 * Show fills the text, currency icon and cost colour, and stores two callbacks. The confirm button
 * and CloseWin both play the Close animation and, half a second later, run their own callback and
 * hide the dialog. Hiding clears both stored callbacks, so each Show has to supply a new pair.
 */
using Client.UI.UICommon;
using Client.GameMain;
using Common;
using UnityEngine;

namespace Client.UI
{
	public class DlgSecondConfirmInPurchase : DlgBase<DlgSecondConfirmInPurchase, DlgSecondConfirmInPurchaseBehaviour>
	{
		public override string fileName { get { return "DlgSecondConfirmInPurchase"; }}

		System.Action m_Confirm;

		System.Action m_Cancle;

		Animator mAnimator;

		public override void Init()
		{
			mAnimator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
		}

		/// <summary>
		/// Dropping the callbacks on hide keeps a later close from running actions that belonged to
		/// an earlier Show.
		/// </summary>
		public override void SetVisible(bool bIsVisible)
	    {
			base.SetVisible (bIsVisible);
			if (!bIsVisible) {
				m_Confirm = null;
				m_Cancle = null;
			}
	    }

	    public override void RegisterEvent()
	    {
            uiBehaviour.m_CloseButton.RegisterClickEventHandler((IXUIObject sender) => 
            {
				CloseWin();
				return true;
			});

            uiBehaviour.m_ConfirmButton.RegisterClickEventHandler((IXUIObject sender) =>
            {
				AudioManager.singleton.PlayPositive ();
				mAnimator.Play("Close");
				// The callback is read when the 0.5 s timer fires, not when the button is pressed.
				// SetVisible(false) clears it only after it has run.
				TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, ()=>
					{
						if (m_Confirm != null) {
							m_Confirm ();
						}
                        SetVisible(false);
                    });
                return true;
            });
		}

		public void Show(string itemType, int moneyType, int moneyCount,
			System.Action confirm, System.Action cancle = null)
		{
			SetVisible (true);
			// Registers CloseWin as this dialog's input listener under its fileName, so that input
			// path closes the popup the same way the close button does.
			UIInputController.Instance.AddInputListener(this.fileName, new UIInputController.InputListener(CloseWin));

			string content = GameManager.singleton.GetUniformString("text_account_avtrPrchsCnfrm");

			// The template gets the amount, the localized currency name and the item type, in that
			// order. A moneyType of 1 selects coins, and any other value selects gems.
			uiBehaviour.m_ContentLabel.SetText (string.Format (content, moneyCount,
				GameManager.singleton.GetUniformString (moneyType == 1 ? "coins" : "gems"),
				itemType));
			
			uiBehaviour.m_MoneyIconSprite.SetSprite (GameManager.singleton.LoadSprite ("ItemIcons/global_icon_" + (moneyType == 1 ? "coin" : "gem")));
			uiBehaviour.m_CostLabel.SetText(moneyCount.ToString ());
			// Coins give RGB (1, 0.78125, 0) and gems give (0.625, 0.625, 1).
			uiBehaviour.m_CostLabel.Color = new Color (moneyType == 1 ? 1f : 0.625f, moneyType == 1 ? 0.78125f : 0.625f, moneyType == 1 ? 0 : 1f);

			m_Confirm = confirm;
			m_Cancle = cancle;
		}

		void CloseWin()
		{
			// Input stays off for the whole close animation and is turned back on in the timer
			// after hiding.
			UIInputController.Instance.inputEnabled = false;
			AudioManager.singleton.PlayNegative ();
			mAnimator.Play("Close");
			TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, ()=>
				{
					if (m_Cancle != null) {
						m_Cancle ();
					}
                    SetVisible(false);
                    UIInputController.Instance.inputEnabled = true;
                });
		}
	}
}
