namespace WellaFen.TianShu.VCardProtocal
{
    /// <summary>
    /// vCard等SDK接口参数类型。
    /// </summary>
    public enum ParamType
    {
        /// <summary>
        /// 英国64字节
        /// </summary>
        S64E = 0,

        /// <summary>
        /// 简体中文64字节
        /// </summary>
        S64T = 1,

        /// <summary>
        /// 中文16字节
        /// </summary>
        S16P = 2,

        /// <summary>
        /// UUID和UniqueID等64字节字符串
        /// </summary>
        S64U = 3,
        /// <summary>
        /// License和Token，20字节不带横线，由UUID产生
        /// </summary>
        S20I = 4,
        /// <summary>
        /// bool类型，0101
        /// </summary>
        S1B = 5,
        /// <summary>
        /// 时间日期类型，20字节，带横线，yyyy-MM-ddTHH:mm:ssZ
        /// </summary>
        S20D = 6,
        /// <summary>
        /// 手机号码，数字，可带前导“+”
        /// </summary>
        PhoneNumbers = 7
    }
}
