namespace WellaFen.C4U
{
    /// <summary>
    /// 表示检查更新结果
    /// </summary>
    public enum CheckResult
    {
        /// <summary>
        /// 没有发现更新
        /// </summary>
        Updated,
       
        /// <summary>
        /// 发现更新，可下载
        /// </summary>
        NeedDownload,

        /// <summary>
        /// 已存在下载更新包，可安装更新
        /// </summary>
        CanInstall
    }
}
