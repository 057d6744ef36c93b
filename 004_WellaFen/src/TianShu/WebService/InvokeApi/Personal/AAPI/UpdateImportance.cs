namespace WellaFen.TianShu.WebService.InvokeApi.Personal.AAPI
{
    /// <summary>
    /// 升级重要性枚举。
    /// </summary>
    public enum UpdateImportance
    {
        /// <summary>
        /// 必须更新。
        /// </summary>
        Must = 0,

        /// <summary>
        /// 建议更新。
        /// </summary>
        Important = 1,

        /// <summary>
        /// 任意。
        /// </summary>
        Optional = 2,
    }
}
