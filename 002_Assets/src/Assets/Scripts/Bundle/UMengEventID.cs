// Keys of the analytics events the daily missions send (GameManager.ToggleUMengEvent).
public static class UMengEventID
{
	public const string TASK_FINISH = "task_finish";
	public const string TASK_GET_REWARD = "task_getReward";
	public const string TASK_GET_TODAY_GIFT = "task_getTodayGift";
}
