/*
 * Holds one outgoing call's URL, raw body bytes, the success and failure callbacks that take the
 * WWW result, and whether it needs authentication; the constructor stores these and logs them but
 * sends nothing.
 */
using UnityEngine;
using System;
using LitJson;
using Utility;

namespace Assets.HttpService
{
    internal class HttpRequest
    {
       
        public string url;
        public byte[] body;
        public Action<WWW> onSuccess;
        public Action<WWW> onFailure;
        public bool requiresAuthentication;

        public HttpRequest(string url, byte[] body, Action<WWW> onSuccess, Action<WWW> onFailure, bool requiresAuthentication)
        {
            // Used only for the log line; the stored flag is the raw bool.
            var authMessage = requiresAuthentication ? "authenticated" : "anonymous";
            this.url = url;
            this.body = body;
            this.onSuccess = onSuccess;
            this.onFailure = onFailure;
            this.requiresAuthentication = requiresAuthentication;
            Logger.Log("Queued " + authMessage + " request: " + url);
        }
    }
}
