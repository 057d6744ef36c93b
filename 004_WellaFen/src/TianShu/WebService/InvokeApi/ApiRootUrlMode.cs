namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// 天枢根 URL 设置模式。
    /// </summary>
    public enum ApiRootUrlMode
    {
        /// <summary>
        /// 个人版模式。
        /// 此模式下，默认使用的 Root URL 为 <see cref="ApiRootUrls.PersonalRuntime"/>。
        /// </summary>
        Personal = 1,

        /// <summary>
        /// 企业版模式。
        /// 此模式下，默认使用的 Root URL 为 <see cref="ApiRootUrls.CorporationRuntime"/>。
        /// </summary>
        Corporation = 2,

        /// <summary>
        /// 固定地址（企业版服务器返回的 Root URL），同 <see cref="Corporation"/>。
        /// </summary>
        Fixed = Corporation,

        /// <summary>
        /// 按用户信息映射的地址（个人版各 API 分类），同 <see cref="Personal"/>。
        /// </summary>
        Mapping = Personal,
    }
}
