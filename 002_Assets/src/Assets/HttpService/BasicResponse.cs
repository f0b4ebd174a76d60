namespace Assets.HttpService
{
    /// <summary>
    /// 只有状态的返回（读邮件、删邮件）
    /// </summary>
    public class BasicResponse : BaseResponse
    {
    }
}
