/*
 * Declares gradient direction and scope, navigation mode, and what a box-selectable element
 * exposes: two selection flags and its transform.
 */
namespace UnityEngine.UI.Extensions
{
	public enum GradientDir
	{
		Vertical = 0,
		Horizontal = 1,
		DiagonalLeftToRight = 2,
		DiagonalRightToLeft = 3,
	}

	public enum GradientMode
	{
		Global = 0,
		Local = 1,
	}

	public interface IBoxSelectable
	{
		bool selected { get; set; }

		bool preSelected { get; set; }

		UnityEngine.Transform transform { get; }
	}

	public enum NavigationMode
	{
		Auto = 0,
		Manual = 1,
	}
}
