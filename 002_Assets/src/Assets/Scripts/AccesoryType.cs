/// <summary>
/// The body spot an accessory is worn on.
/// </summary>
public enum AccesoryType
{
	Hat,
	Face,
	Hand,
}
