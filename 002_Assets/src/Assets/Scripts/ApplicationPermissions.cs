/*
 * Maps the game's PermissionType values to Android permission strings and forwards checks and
 * requests to AndroidPermissions.
 */
using Client.GameMain;
using System.Collections.Generic;

public class ApplicationPermissions {

    private static Dictionary<PermissionType, string> androidPermissions;

    static ApplicationPermissions()
	{
        androidPermissions = new Dictionary<PermissionType, string>();
       
        // RECORD_AUDIO is the only entry, so any other PermissionType makes the dictionary indexer
        // throw KeyNotFoundException.
        androidPermissions.Add(PermissionType.RECORD_AUDIO, "android.permission.RECORD_AUDIO");
	}

    public static bool CheckPermission(PermissionType permission)
    {
        return AndroidPermissions.CheckPermission(androidPermissions[permission]);
    }

    public static void RequestPermissions(PermissionType permission)
    {
        AndroidPermissions.RequestPermissions(androidPermissions[permission]);
    }
}
