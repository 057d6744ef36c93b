namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// 标识 天枢根 URL 的类型。
    /// </summary>
    public enum ApiRootUrlType
    {
        /// <summary>
        /// 标识为 Run Time。
        /// </summary>
        Runtime = 0,

        /// <summary>
        /// 标识为 Pre-Run Time。
        /// </summary>
        PreRuntime = 1,

        /// <summary>
        /// 同 <see cref="PreRuntime"/>。
        /// </summary>
        Pre = PreRuntime,

        /// <summary>
        /// 标识为 沙箱模式。
        /// </summary>
        Sandbox = 2,
    }
}
