using UnityEngine;

// Where the save files are kept: the device's internal and external storage; on a desktop player both are the data folder.
public static class AndroidStorage
{
    public static string GetInternalStoragePath()
    {
        return Application.persistentDataPath;
    }

    public static string GetExternalStoragePath()
    {
        return Application.persistentDataPath;
    }
}
