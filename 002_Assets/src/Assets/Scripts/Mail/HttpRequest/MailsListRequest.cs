/*
 * Pairs a request to the /mail/getMailList path, carrying id, token, version and channel, with a
 * response whose data holds valid_days and a list of MailData.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;
using ICSharpCode.SharpZipLib.GZip;
using LitJson;
using Assets.SCript.NewbieGuide;
using Assets.Scripts.Model;

namespace Assets.HttpService
{
    public class MailsListRequest : BaseRequest
    {
        public string id;
        public string token;
        public string version;
        public string channel;

        public MailsListRequest()
        {

        }

        protected override string uri
        {
            get
            {
                return "/mail/getMailList";
            }
        }
    }

    public class MailsListResponse : BaseResponse
    {
        public class PlayerMailsInfo
        {
            public int valid_days; // 邮箱容量时间
            /// <summary>
            /// Starts as an empty list, not null, when the object is constructed.
            /// </summary>
            public List<MailData> mails = new List<MailData>(); // 全部邮件（战报、系统邮件）
        }

        /// <summary>
        /// Starts non-null at construction, so data.mails can be reached without a null check on
        /// data.
        /// </summary>
        public PlayerMailsInfo data = new PlayerMailsInfo();

    }
}
