// The state of a chest in a slot as BoxInfo.State holds it: 0 locked, then opening (counting down), then ready to open.
public enum BoxState
{
	BYS_OPEN_IN_PROGRESS = 1,
	BYS_OPEN_READY = 2,
}
