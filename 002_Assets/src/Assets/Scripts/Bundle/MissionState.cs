// The state of a daily mission as MissionInfo.State holds it, in the order a mission goes through.
public enum MissionState
{
	NotInProcess = 0,
	InProcess = 1,
	WaitComplete = 2,
	Completed = 3,
}
