using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

namespace Assets.HttpService
{
    /// <summary>
    /// HTTP 请求基类：公共字段以 JSON 提交到 GAME_HTTP + uri，返回的 JSON 解析为响应
    /// </summary>
    public abstract class BaseRequest
    {
        private static Sender mSender;

        protected abstract string uri { get; }

        /// <summary>
        /// 服务器地址：设置 GAME_HTTP，否则本机
        /// </summary>
        public static string host
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("GAME_HTTP");
                return string.IsNullOrEmpty(setting) ? "http://127.0.0.1:39002" : setting.TrimEnd('/');
            }
        }

        public void Post<T>(Action<T> onResponse) where T : BaseResponse
        {
            byte[] body = Encoding.UTF8.GetBytes(JsonMapper.ToJson(this));

            HttpRequest request = new HttpRequest(host + uri, body, www =>
            {
                T res = JsonMapper.ToObject<T>(www.text);
                if (res != null && onResponse != null)
                {
                    onResponse(res);
                }
            }, www =>
            {
                Logger.LogError("Request failed: " + www.url + " " + www.error);
            }, true);

            if (mSender == null)
            {
                GameObject go = new GameObject("HttpService");
                UnityEngine.Object.DontDestroyOnLoad(go);
                mSender = go.AddComponent<Sender>();
            }
            mSender.StartCoroutine(Send(request));
        }

        private static IEnumerator Send(HttpRequest request)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";

            WWW www = new WWW(request.url, request.body, headers);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                request.onSuccess(www);
            }
            else
            {
                request.onFailure(www);
            }
        }

        private class Sender : MonoBehaviour
        {
        }
    }
}
