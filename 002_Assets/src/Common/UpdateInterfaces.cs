namespace hotupdate {
    /// <summary>
    /// 观察者，观察更新状态
    /// </summary>
    public interface IUpdateObserver
    {
        // 当前版本 / 最新版本 -> 版本不一致需要更新 // 一致则无需更新
        void OnVersionCheckEnd(string strCurVer, string strNewVer);
        
        /// <summary>
        /// 文件开始下载了
        /// </summary>
        void OnFileDownloadBegin(string strFilePath);

        /// <summary>
        /// 文件下载结束了
        /// </summary>
        void OnFileDownloadEnd(string strFilePath);

        /// <summary>
        /// 所有资源下载开始
        /// </summary>
        void OnResourceDownloadBegin(uint nTotalSize);

        /// <summary>
        /// 所有资源下载完成了
        /// </summary>
        void OnResourceDownloadEnd();

        /// <summary>
        /// 文件被更新
        /// </summary>
        void OnFileUpdated(string strFilePath);

        /// <summary>
        /// 所有的资源下载完成并更新
        /// strFileListFileName -> 保存信息的文件
        /// </summary>
        /// <param name="strFileListFileName"></param>
        void OnAllUpdateEnd(string strFileListFileName);

        /// <summary>
        /// 更新出错了
        /// </summary>
        /// <param name="nErrCode"></param>
        void OnError(EUpdateErrCode nErrCode);
    }

    /// <summary>
    /// Logging abstraction with three severity levels. Each method takes an object rather than a
    /// string, so any value can be passed and the implementation decides how to format it.
    /// </summary>
    public interface IXLog
    {
        void _Debug(object message);

        void _Error(object message);

        /// <summary>
        /// The most severe of the three levels, above _Error.
        /// </summary>
        void _Fatal(object message);
    }
}
