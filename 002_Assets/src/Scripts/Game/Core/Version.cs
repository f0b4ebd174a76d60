using FullSerializer;

/// <summary>
/// General version object, stored for saving between API changes.
/// </summary>
public class Version 
{
	/// <summary>
	/// Save data and serialized level data carry separate versions, so each format can change
	/// without the other.
	/// </summary>
	public const string SaveDataVersion = "1";

    public const string SerializedLevelDataVersion = "1";
}
