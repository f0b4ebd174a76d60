using System;

namespace hotupdate
{
    /// <summary>
    /// Begin only sends the request. Call Update until IsDone, then read GetBytes or Error, and
    /// finally call Release.
    /// </summary>
    public interface IHttpDownloader
    {
        // Input : strUrl -> 下载路径
        // return : 是否成功发出下载请求; 
        bool Begin(string strUrl);

        void Abort();
        bool IsDone();
        byte[] GetBytes();

        // get length of downloaded resource
        int GetLength();
        float Progress();
        string Error();

        // appliction 需要通知资源释放
        void Release();

        void Update();

        int Size {get; set;}
    }   
}
