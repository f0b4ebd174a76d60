/// <summary>
/// The order (type) of the in-game dialogs.
/// </summary>
public enum UIOrder
{
	UIPriority_Result = 16,
}
