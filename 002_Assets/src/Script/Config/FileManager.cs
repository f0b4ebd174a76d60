using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

/// <summary>
/// Reads and writes the level, environment and spline files: the files shipped in Resources, the game's own folder
/// under the data folder, and an in-memory store for the editor's undo/redo. Files the editor saves to the Resources
/// directory go to the game's folder, which is read before the shipped Resources.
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
	// The editor's undo points of one level (the last is its current state) and the states undone since the last change.
	static readonly LinkedList<KeyValuePair<string, byte[]>> undoList = new LinkedList<KeyValuePair<string, byte[]>>();
	static readonly LinkedList<KeyValuePair<string, byte[]>> redoList = new LinkedList<KeyValuePair<string, byte[]>>();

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
		if (directoryType == DirectoryType.Memory)
		{
			if (fileType == FileType.LevelMemoryUndoSave)
			{
				if (undoList.Last != null && undoList.Last.Value.Key != fileName)
					undoList.Clear();
				redoList.Clear();
				undoList.AddLast(new KeyValuePair<string, byte[]>(fileName, content));
			}
			else
				memory[MemoryKey(fileName, fileType)] = content;
			return true;
		}
		if (!overrideOldSave && Exists(fileName, directoryType, fileType))
		{
			onExistsFileNotOverrideEvent(new ErrorData(fileName, directoryType, fileType));
			return false;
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
			string saved = FindGameFile(fileName, fileType);
			if (saved != null)
				return File.ReadAllBytes(saved);
			TextAsset asset = Resources.Load<TextAsset>(FolderOf(fileType) + "/" + fileName);
			return asset == null ? null : asset.bytes;
		case DirectoryType.Memory:
			if (fileType == FileType.LevelMemoryUndoSave || fileType == FileType.LevelMemoryRedoSave)
			{
				if (!ExistsLavelSaveInMemory(fileName, fileType))
					return null;
				// undo: the current state goes to the redo list and the one before it comes back; redo: the other way
				var from = fileType == FileType.LevelMemoryUndoSave ? undoList : redoList;
				var to = fileType == FileType.LevelMemoryUndoSave ? redoList : undoList;
				to.AddLast(from.Last.Value);
				from.RemoveLast();
				return undoList.Last.Value.Value;
			}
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
		if (fileType == FileType.LevelMemoryUndoSave)
			return undoList.Count > 1 && undoList.Last.Value.Key == fileName;
		if (fileType == FileType.LevelMemoryRedoSave)
			return redoList.Count > 0 && redoList.Last.Value.Key == fileName;
		return memory.ContainsKey(MemoryKey(fileName, fileType));
	}

	static bool Exists(string fileName, DirectoryType directoryType, FileType fileType)
	{
		// the Resources directory holds the shipped files as well, as LoadBytes reads them
		return directoryType == DirectoryType.Memory ? ExistsLavelSaveInMemory(fileName, fileType) : LoadBytes(fileName, directoryType, fileType) != null;
	}

	public static LinkedList<string> GetFileNames(DirectoryType directoryType, FileType fileType)
	{
		IEnumerable<string> names;
		switch (directoryType)
		{
		case DirectoryType.ResourcesDirectory:
			names = Resources.LoadAll<TextAsset>(FolderOf(fileType)).Select(a => a.name).Concat(GetFileNames(DirectoryType.GameDirectory, fileType));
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
