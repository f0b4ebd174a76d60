/*
 * Declares an animation's per-step callback and an interface for reading, setting or aborting its
 * progress.
 */
namespace Battlehub.Utils
{
	public delegate void AnimationCallback<TObj, TValue>(TObj obj, TValue value, float t, bool completed);

	public interface IAnimationInfo
	{
		float Duration { get; }
		float T { get; set; }
		bool InProgress { get; }
		void Abort();
	}
}
