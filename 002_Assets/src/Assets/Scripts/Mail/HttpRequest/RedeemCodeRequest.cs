namespace Assets.HttpService
{
    /// <summary>
    /// 兑换码：兑换的物品以邮件发到邮箱
    /// </summary>
    public class RedeemCodeRequest : BaseRequest
    {
        public string id;
        public string token;
        public string code;

        protected override string uri
        {
            get
            {
                return "/mail/redeemCode";
            }
        }
    }
}
