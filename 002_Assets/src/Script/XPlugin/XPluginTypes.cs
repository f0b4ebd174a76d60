/*
 * Defines JSON value kinds, a local notification message, and the delegate type for platform
 * callbacks that take a JSONObject.
 */
namespace XPlugin
{
	public enum JSONValueType
	{
		String = 0,
		Number = 1,
		Object = 2,
		Array = 3,
		Boolean = 4,
		Null = 5,
	}

	public struct LocalNotificationMsg
	{
		public string MsgId;
		public string Content;
		public int NotificationTime;
	}

	public enum PLATFORM_CALLBACK_FUN
	{
		SYSTEMINFO = 0,
	}

	public delegate void PlatformCallBackFunDef(JSONObject obj);
}
