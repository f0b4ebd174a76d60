using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Reads and writes the level, environment and spline files: the levels shipped in Resources (read only),
/// the game's own folder under the data folder, and an in-memory store for the editor's undo/redo.
/// </summary>
public static class FileManager
{
	public enum DirectoryType
	{
		ResourcesDirectory,
		GameDirectory,
		Memory
	}

	public enum FileType
	{
		LevelSave,
		LevelClipboardSave,
		EnvironmentSave,
		LevelBackupSave,
		LevelMemoryUndoSave,
		LevelMemoryRedoSave,
		LevelMemoryRefreshSave,
		DailyLevelSave,
		CurvyPrefab
	}

	public class ErrorData
	{
		public string fileName;
		public DirectoryType directoryType;
		public FileType fileType;

		public ErrorData(string fileName, DirectoryType directoryType, FileType fileType)
		{
			this.fileName = fileName;
			this.directoryType = directoryType;
			this.fileType = fileType;
		}
	}

	public const string curvyFilesFolderPath = "CurvyPrefabs";

	/// <summary>Raised when a save finds the file already there and was not allowed to override it.</summary>
	public static event Action<ErrorData> onExistsFileNotOverrideEvent = delegate {};

	static readonly Dictionary<string, byte[]> memory = new Dictionary<string, byte[]>();

	static string FolderOf(FileType fileType)
	{
		switch (fileType)
		{
		case FileType.LevelSave: return "LevelSaveFiles";
		case FileType.EnvironmentSave: return "EnvironmentSaveFiles";
		case FileType.DailyLevelSave: return "DailyLevelSaveFiles";
		case FileType.CurvyPrefab: return curvyFilesFolderPath;
		case FileType.LevelClipboardSave: return "Clipboard";
		case FileType.LevelBackupSave: return "Backup";
		default: return fileType.ToString();
		}
	}

	static string GameFolder(FileType fileType)
	{
		return Path.Combine(Application.persistentDataPath, "Levels", FolderOf(fileType));
	}

	static string MemoryKey(string fileName, FileType fileType)
	{
		return fileType + "/" + fileName;
	}

	static string FindGameFile(string fileName, FileType fileType)
	{
		string folder = GameFolder(fileType);
		if (!Directory.Exists(folder))
			return null;
		return Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == fileName);
	}

	public static bool Save(string fileName, string content, DirectoryType directoryType, FileType fileType, bool overrideOldSave = false)
	{
		return Save(fileName, Encoding.UTF8.GetBytes(content), ".txt", directoryType, fileType, overrideOldSave);
	}

	public static bool Save(string fileName, byte[] content, DirectoryType directoryType, FileType fileType, bool overrideOldSave = false)
	{
		return Save(fileName, content, ".bytes", directoryType, fileType, overrideOldSave);
	}

	static bool Save(string fileName, byte[] content, string extension, DirectoryType directoryType, FileType fileType, bool overrideOldSave)
	{
		if (directoryType == DirectoryType.ResourcesDirectory)
		{
			Logger.LogError("FileManager: the shipped Resources are read only, " + fileName + " is not saved");
			return false;
		}
		if (!overrideOldSave && Exists(fileName, directoryType, fileType))
		{
			onExistsFileNotOverrideEvent(new ErrorData(fileName, directoryType, fileType));
			return false;
		}
		if (directoryType == DirectoryType.Memory)
		{
			memory[MemoryKey(fileName, fileType)] = content;
			return true;
		}
		Remove(fileName, directoryType, fileType);
		Directory.CreateDirectory(GameFolder(fileType));
		File.WriteAllBytes(Path.Combine(GameFolder(fileType), fileName + extension), content);
		return true;
	}

	public static string Load(string fileName, DirectoryType directoryType, FileType fileType)
	{
		byte[] content = LoadBytes(fileName, directoryType, fileType);
		return content == null ? null : Encoding.UTF8.GetString(content).TrimStart('\uFEFF');
	}

	public static byte[] LoadBytes(string fileName, DirectoryType directoryType, FileType fileType)
	{
		switch (directoryType)
		{
		case DirectoryType.ResourcesDirectory:
			TextAsset asset = Resources.Load<TextAsset>(FolderOf(fileType) + "/" + fileName);
			return asset == null ? null : asset.bytes;
		case DirectoryType.Memory:
			byte[] content;
			return memory.TryGetValue(MemoryKey(fileName, fileType), out content) ? content : null;
		default:
			string path = FindGameFile(fileName, fileType);
			return path == null ? null : File.ReadAllBytes(path);
		}
	}

	public static bool Remove(string fileName, DirectoryType directoryType, FileType fileType)
	{
		switch (directoryType)
		{
		case DirectoryType.ResourcesDirectory:
			Logger.LogError("FileManager: the shipped Resources are read only, " + fileName + " is not removed");
			return false;
		case DirectoryType.Memory:
			return memory.Remove(MemoryKey(fileName, fileType));
		default:
			string path = FindGameFile(fileName, fileType);
			if (path == null)
				return false;
			File.Delete(path);
			return true;
		}
	}

	public static bool ExistsLavelSaveInMemory(string fileName, FileType fileType)
	{
		return memory.ContainsKey(MemoryKey(fileName, fileType));
	}

	static bool Exists(string fileName, DirectoryType directoryType, FileType fileType)
	{
		return directoryType == DirectoryType.Memory ? ExistsLavelSaveInMemory(fileName, fileType) : FindGameFile(fileName, fileType) != null;
	}

	public static LinkedList<string> GetFileNames(DirectoryType directoryType, FileType fileType)
	{
		IEnumerable<string> names;
		switch (directoryType)
		{
		case DirectoryType.ResourcesDirectory:
			names = Resources.LoadAll<TextAsset>(FolderOf(fileType)).Select(a => a.name);
			break;
		case DirectoryType.Memory:
			string prefix = MemoryKey(string.Empty, fileType);
			names = memory.Keys.Where(k => k.StartsWith(prefix)).Select(k => k.Substring(prefix.Length));
			break;
		default:
			string folder = GameFolder(fileType);
			names = Directory.Exists(folder) ? Directory.GetFiles(folder).Select(f => Path.GetFileNameWithoutExtension(f)) : Enumerable.Empty<string>();
			break;
		}
		return new LinkedList<string>(names.Distinct().OrderBy(n => n, StringComparer.Ordinal));
	}
}
