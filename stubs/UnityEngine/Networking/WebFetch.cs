// Engine stand-in: the transfer behind WWW, a real HTTP request (System.Net.Http) or a file:// read on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebResult
    {
        internal static readonly WebResult Pending = new WebResult();

        public byte[] data = new byte[0];
        public long code;
        public string error;
        public bool networkError;
    }

    internal static class WebFetch
    {
        static readonly HttpClient client = new HttpClient();

        internal static Task<WebResult> Send(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            return Task.Run(async () =>
            {
                var result = new WebResult();
                try
                {
                    if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    {
                        string path = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
                        result.data = File.ReadAllBytes(Path.IsPathRooted(path) ? path : "/" + path);
                        return result;
                    }
                    using var message = new HttpRequestMessage(new HttpMethod(method), url);
                    if (body != null) message.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using HttpResponseMessage response = await client.SendAsync(message);
                    result.code = (long)response.StatusCode;
                    result.data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) result.error = result.code + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    result.error = e.Message;
                    result.networkError = true;
                }
                return result;
            });
        }
    }
}
