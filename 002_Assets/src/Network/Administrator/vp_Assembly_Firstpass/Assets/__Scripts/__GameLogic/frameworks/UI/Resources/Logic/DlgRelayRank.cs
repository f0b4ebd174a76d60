using System.Collections.Generic;
using UnityEngine;
using Common;
using Elvizo;
using Client.GameMain;
using Client.UI.UICommon;

namespace Client.UI
{
	/// <summary>
	/// 联赛本局结束后的实时排名
	/// </summary>
	public class DlgRelayRank : DlgBase<DlgRelayRank, DlgRelayRankBehaviour>
	{
		public override string fileName
		{
			get
			{
				return "DlgRelayRank";
			}
		}

		public override uint Type
		{
			get
			{
				return 16u;
			}
		}

		protected override void OnShow()
		{
			base.OnShow();
			uiBehaviour.m_LabelTitle.SetText(GameManager.singleton.GetUniformString("title_league_mainScreen"));
			RefreshTime();
			RefreshRank();
		}

		public override void RegisterEvent()
		{
			uiBehaviour.m_BtnNext.RegisterClickEventHandler(OnButtonNextClick);
			uiBehaviour.m_BtnReplay.RegisterClickEventHandler(OnButtonReplayClick);
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			if (IsVisible())
			{
				RefreshTime();
			}
		}

		private void RefreshTime()
		{
			bool inFight = RelayGameData.singleton.IsInRelayFight();
			uiBehaviour.m_TimeLeft.SetVisible(inFight);
			uiBehaviour.m_BtnReplay.SetEnable(inFight);
			if (inFight)
			{
				GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTimeLeft, RelayGameData.singleton.RemainTime());
			}
		}

		private void RefreshRank()
		{
			List<CombatMember> members = new List<CombatMember>(RelayGameData.singleton.GetRelayMembers().Values);
			members.Sort(RelayGameData.SortByCurScore);
			for (int index = 0; index < uiBehaviour.m_ListRank.Count; ++index)
			{
				IXUIListItem listItem = uiBehaviour.m_ListRank.GetItemByIndex(index);
				if (index >= members.Count)
				{
					listItem.SetVisible(false);
					continue;
				}
				listItem.SetVisible(true);
				bool self = members[index].Id == PvpSyncManager.singleton.MyID;
				IXUILabel rankLabel = listItem.GetUIObject("LabelRank") as IXUILabel;
				if (null != rankLabel)
				{
					rankLabel.SetText((index + 1).ToString());
				}
				IXUILabel nameLabel = listItem.GetUIObject("LabelName") as IXUILabel;
				if (null != nameLabel)
				{
					nameLabel.SetText(members[index].Name);
					nameLabel.Color = self ? RelayGameData.selfGreen : Color.white;
				}
				IXUILabel scoreLabel = listItem.GetUIObject("LabelScore") as IXUILabel;
				if (null != scoreLabel)
				{
					scoreLabel.SetText((self ? RelayGameData.singleton.BestScore : members[index].CurScore).ToString());
				}
				IXUISprite selfSprite = listItem.GetUIObject("SpriteSelf") as IXUISprite;
				if (null != selfSprite)
				{
					selfSprite.SetVisible(self);
				}
			}
		}

		private bool OnButtonNextClick(IXUIObject uiObject)
		{
			AudioManager.singleton.PlayNetural();
			SetVisible(false);
			GameController.Instance.DelayedReturnToMainMenu();
			return true;
		}

		private bool OnButtonReplayClick(IXUIObject uiObject)
		{
			AudioManager.singleton.PlayNetural();
			if (!RelayGameData.singleton.IsInRelayFight())
			{
				NotifyController.Instance.NotifyTip("Relay_Game_End", true);
				return true;
			}
			SetVisible(false);
			RelayGameData.singleton.Reset();
			PvpSyncManager.singleton.ReloadLevel();
			return true;
		}
	}
}
