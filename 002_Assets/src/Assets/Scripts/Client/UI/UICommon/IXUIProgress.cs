namespace Client.UI.UICommon
{
	public interface IXUIProgress : IXUIObject
	{
		float Value { get; set; }
	}
}
