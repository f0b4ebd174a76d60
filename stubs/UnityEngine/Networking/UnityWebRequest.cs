// Engine stand-in: UnityEngine.Networking.UnityWebRequest (GET), a real HTTP request on a background task; the operation that
// SendWebRequest returns is done when the response is in.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Task<WebResult> request;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        WebResult Result { get { return request != null && request.IsCompleted ? request.Result : WebResult.Pending; } }

        public bool isDone { get { return request != null && request.IsCompleted; } }

        public string error { get { return Result.error; } }

        public long responseCode { get { return Result.code; } }

        public bool isNetworkError { get { return Result.networkError; } }

        public bool isHttpError { get { return Result.code >= 400; } }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = WebFetch.Send(url, method, null, headers).ContinueWith(t =>
            {
                if (downloadHandler != null) downloadHandler.data = t.Result.data;
                return t.Result;
            });
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.doneWhen = () => isDone;
            return op;
        }

        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }
}
