/// <summary>
/// What the ball did on a beat: the action and the index of the beat it was done on.
/// </summary>
public struct BallAction
{
	public BallActionType action;
	public int beatIndex;

	public BallAction(BallActionType action, int beatIndex = 0)
	{
		this.action = action;
		this.beatIndex = beatIndex;
	}
}
