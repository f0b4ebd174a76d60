/*
 * Describes a request to the /mail/deleteMail path, carrying id, token and a mail_id.
 */
using UnityEngine;
using Utility;
using ICSharpCode.SharpZipLib.GZip;
using LitJson;
using Assets.SCript.NewbieGuide;

namespace Assets.HttpService
{
    public class DeleteMailRequest : BaseRequest
    {
        public string id;
        public string mail_id;
        public string token;

        public DeleteMailRequest()
        {

        }

        /// <summary>
        /// Fixed path, the same for every instance whatever the field values.
        /// </summary>
        protected override string uri
        {
            get
            {
                return "/mail/deleteMail";
            }
        }
    }
}
