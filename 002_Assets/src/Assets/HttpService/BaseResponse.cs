namespace Assets.HttpService
{
    /// <summary>
    /// 服务器返回的公共部分：status 为 0 表示成功
    /// </summary>
    public class BaseResponse
    {
        public int status;
    }
}
