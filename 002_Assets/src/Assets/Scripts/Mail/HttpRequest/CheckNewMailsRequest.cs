/*
 * Pairs a request to the /mail/checkNewMail path, carrying id, token, version and channel, with a
 * response whose data holds a new_mail value.
 */
using UnityEngine;
using Utility;
using ICSharpCode.SharpZipLib.GZip;
using LitJson;
using Assets.SCript.NewbieGuide;

namespace Assets.HttpService
{
    public class CheckNewMailsRequest : BaseRequest
    {
        public string id;
        public string token;
        public string version;
        public string channel;

        public CheckNewMailsRequest()
        {

        }

        protected override string uri
        {
            get
            {
                return "/mail/checkNewMail";
            }
        }
    }

    public class CheckNewMailsResponse : BaseResponse
    {
        public class NewMailMark
        {
            /// <summary>
            /// Kept as a string here; nothing in this class parses it into a flag.
            /// </summary>
            public string new_mail;
        }
        /// <summary>
        /// Starts non-null at construction.
        /// </summary>
        public NewMailMark data = new NewMailMark();
    }
}
