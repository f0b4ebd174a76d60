/*
 * Keeps undo, redo and refresh snapshots of the level being edited as named text backups. The last
 * entry of the undo list is always the current state. Undo moves that entry to the redo list, Redo
 * moves it back, and each returns the new last undo entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelEditorMemory : MonoBehaviour
{
    /// <summary>
    /// A snapshot pairs the level name with its serialized content; the name ties undo and redo to
    /// a single level.
    /// </summary>
    public struct LevelBackup
    {
        public string levelName;

        public string content;

        public static LevelBackup CreateNew(string levelName, string content)
        {
            return new LevelBackup()
            {
                levelName = levelName,
                content = content
            };
        }
    }

    private static LevelEditorMemory instance;

    private LinkedList<LevelBackup> undoBackupList;

    private LinkedList<LevelBackup> redoBackupList;

    /// <summary>
    /// A single snapshot, separate from the undo history; null until CreateRefreshBackup is called.
    /// </summary>
    private LevelBackup? refreshBackup;
	
    public static LevelEditorMemory Instance
    {
        get
        {
            // Looks for an existing instance first. If none is found it instantiates the "Level
            // Memory" resource and parents it under the LevelEditorController.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(LevelEditorMemory)) as LevelEditorMemory;
            }
            if (instance == null)
            {
                var memory = (Instantiate(Resources.Load("Level Memory")) as GameObject).GetComponent<LevelEditorMemory>();
                memory.transform.parent = LevelEditorController.Instance.transform;
                instance = memory;
            }
            return instance;
        }
    }

    /// <summary>
    /// A backup for a different level clears the undo history. Any new backup clears the redo list,
    /// since the redo steps no longer follow from the new state.
    /// </summary>
    public void CreateBackupToMemory(LevelBackup backup)
    {
        if (undoBackupList.Last != null)
        {
            if (undoBackupList.Last.Value.levelName != backup.levelName)
            {
                undoBackupList.Clear();
            }
        }
        redoBackupList.Clear();
        undoBackupList.AddLast(backup);
    }

    public void CreateRefreshBackup (LevelBackup backup)
    {
        this.refreshBackup = backup;
    }

    public bool ExistsUndo(string levelName)
    {
        // Needs at least two entries, because the last entry is the current state and undoing
        // needs an earlier one. Example: [A,B] allows undo to A, [A] does not.
        return undoBackupList.Count > 1 && undoBackupList.Last.Value.levelName == levelName;
    }

    public bool ExistsRedo(string levelName)
    {
        return redoBackupList.Count > 0 && redoBackupList.Last.Value.levelName == levelName;
    }

    public bool ExistsRefreshBackup (string levelName)
    {
        return refreshBackup.HasValue && refreshBackup.Value.levelName == levelName;
    }

    /// <summary>
    /// Call only after ExistsUndo. Example: undo [A,B,C] and redo [] become [A,B] and [C], and B is
    /// returned.
    /// </summary>
    public LevelBackup Undo()
    {
        redoBackupList.AddLast(undoBackupList.Last.Value);
        undoBackupList.RemoveLast();
        return undoBackupList.Last.Value;
    }

    public LevelBackup Redo()
    {
        undoBackupList.AddLast(redoBackupList.Last.Value);
        redoBackupList.RemoveLast();
        return undoBackupList.Last.Value;
    }

    /// <summary>
    /// Reading Value on an empty nullable throws InvalidOperationException, so ExistsRefreshBackup
    /// should be checked first.
    /// </summary>
    public LevelBackup Refresh()
    {
        return this.refreshBackup.Value;
    }

    private void Awake()
    {
        instance = this;

        undoBackupList = new LinkedList<LevelBackup>();
        redoBackupList = new LinkedList<LevelBackup>();
    }
}
