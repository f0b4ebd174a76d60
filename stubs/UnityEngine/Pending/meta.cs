// Engine stand-in (pending, to fold in): WWW's POST form (body and headers), as the mail service requests send it.
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW
    {
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = WebFetch.Send(url, "POST", postData, headers);
        }
    }
}
