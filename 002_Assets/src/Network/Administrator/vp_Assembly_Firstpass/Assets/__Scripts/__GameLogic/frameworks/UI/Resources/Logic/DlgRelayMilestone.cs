/*
 * Shows milestone rewards one at a time: ShowInfo reads the current item from
 * RelayMileStoneDataManager, fills the labels, then advances, and each confirm click hides the
 * dialog and calls ShowInfo again. When no item remains, the stored items are cleared and the rank
 * dialog is shown instead.
 */
using System;
using UnityEngine;
using Common;
using Client.GameMain;
using Client.UI.UICommon;

namespace Client.UI
{
	public class DlgRelayMilestone : DlgBase<DlgRelayMilestone, DlgRelayMilestoneBehaviour>
	{
		public DlgRelayMilestone()
		{
		}

		public override string fileName
		{
			get
			{
				return "DlgRelayMilestone";
			}

		}

		protected override void OnShow()
		{
		}

        public override void RegisterEvent()
		{
			uiBehaviour.m_ConfirmButton.RegisterClickEventHandler(OnConfirmClick);
		}

		private bool OnConfirmClick(IXUIObject iXUIButton)
		{
			SetVisible(false);
			AudioManager.singleton.PlayPositive();
			// Re-shows the dialog if another item is pending, so the hide above only lasts when
			// none remain.
			return ShowInfo();
		}

		public bool ShowInfo()
		{
			if (!IsVisible())
				SetVisible(true);

			RelayMileStoneDataManager.MileStoneData data = null;
			if ((data = RelayMileStoneDataManager.instance.GetRewardItem()) != null)
			{
				try
				{
					uiBehaviour.m_DescLabel.SetText(string.Format(GameManager.singleton.GetUniformString("text_lg_mlstnReach"), data.mile));
				}
				catch (Exception)
				{
					// Fallback text used when the format string is missing or malformed.
					uiBehaviour.m_DescLabel.SetText("语言配置错误！");
				}
				uiBehaviour.m_ProgressLabel.SetText(data.mile.ToString());
				uiBehaviour.m_RewardLabel.SetText(data.reward.ToString());
				uiBehaviour.m_FlagLabel.SetText(data.mile.ToString());
				uiBehaviour.m_TitleLabel.SetText(GameManager.singleton.GetUniformString("title_lg_mlstnReach"));
				// Advances only after the labels are filled from data, so the next call shows the
				// following item.
				RelayMileStoneDataManager.instance.NextRewardItem();

				return true;
			}
			else
			{
				RelayMileStoneDataManager.instance.ClearRewardItem();
				Debuger.Log(LOGID.Old, "showinfo reward<0");
				SetVisible(false);
				DlgRelayRank.singleton.SetVisible(true);

				return true;
			}
		}

		public void ActiveButton()
		{
			uiBehaviour.m_ConfirmButton.SetEnable(true);
		}
	}
}
