/*
 * Declares the small option sets for GUI panels: anchoring mode, panel or popup, refresh timing,
 * and anchor targets.
 */
using System;

namespace ALLETOR.GuiManager
{
	//Enum
	public enum AnchorType {None, Normal, Advanced}
	public enum PanelType {NormalPanel, PopupPanel}
	public enum UpdateType {OnStart, OnEnable, OnUpdate, OnLateUpdate, OnFixedUpdate, OnOrientationChange}
	public enum nGUI_HorizontalAnchor {TargetLeft, TargetRight, TargetCenter}
	public enum nGUI_VerticalAnchor {TargetTop, TargetBottom, TargetCenter}

}
