using System;

// Marks a field that lists the asset files matching a pattern under a project folder (an editor-time hint).
[AttributeUsage(AttributeTargets.Field)]
public class AssetPathAttribute : Attribute
{
	public readonly string filter;
	public readonly string path;

	public AssetPathAttribute(string filter, string path, bool includeExtension = false, bool subFolders = false, bool recursive = false)
	{
		this.filter = filter;
		this.path = path;
	}
}
