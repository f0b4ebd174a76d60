/*
 * Declares the player-state dialog, pairing it with DlgPlayerStateBehaviour through DlgBase and
 * naming its resource DlgPlayerState.
 */
using Client.UI.UICommon;

namespace Client.UI
{
    /// <summary>
    /// 玩家状态界面(右侧去除带有图标的内容)
    /// </summary>
    public class DlgPlayerState : UICommon.DlgBase<DlgPlayerState, DlgPlayerStateBehaviour>
    {
        /// <summary>
        /// 界面对应资源名称
        /// </summary>
        public override string fileName
        {
            get
            {
                return "DlgPlayerState";
            }
        }
    }
}
