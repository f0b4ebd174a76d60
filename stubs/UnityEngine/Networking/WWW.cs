// Engine stand-in: UnityEngine.WWW, a GET (or file:// read) that runs in the background; yielded in a coroutine it waits until done.
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction
    {
        readonly Task<WebResult> request;

        public WWW(string url)
        {
            this.url = url;
            request = WebFetch.Send(url, "GET", null, null);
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
