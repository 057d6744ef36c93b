namespace WellaFen.TianShu.WebService.InvokeApi.Personal.BAPI
{
    /// <summary>
    /// 裁剪方式。
    /// </summary>
    public enum CroppingMode
    {
        /// <summary>
        /// 直接裁剪。
        /// </summary>
        Crop = 0,

        /// <summary>
        /// 自动增强。
        /// </summary>
        Enhance = 1
    }
}
