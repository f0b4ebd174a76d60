// Engine stand-in: UnityEngine.WWW, a GET or POST (or file:// read) that runs in the background; yielded in a coroutine it waits until done.
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly Task<WebResult> request;

        public WWW(string url)
        {
            this.url = url;
            request = WebFetch.Send(url, "GET", null, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = WebFetch.Send(url, "POST", postData, headers);
        }

        WebResult Result { get { return request.IsCompleted ? request.Result : WebResult.Pending; } }

        public string url { get; private set; }

        public bool isDone { get { return request.IsCompleted; } }

        public override bool keepWaiting { get { return !isDone; } }

        public byte[] bytes { get { return Result.data; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public string error { get { return Result.error; } }

        public int size { get { return bytes.Length; } }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return AudioClip.FromWav(bytes, ""); }
    }
}
