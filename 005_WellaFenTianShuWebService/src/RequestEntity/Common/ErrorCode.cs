namespace WellaFen.TianShu.WebService.RequestEntity.Common
{
    /// <summary>
    /// 天枢服务器返回的错误码（响应头 X-IS-Error-Code）
    /// </summary>
    /// <remarks>302 保留为“文件夹不存在”，调用方直接比较该数值。</remarks>
    public enum ErrorCode
    {
        /// <summary>
        /// 一般错误，详细信息见 X-IS-Error-Msg
        /// </summary>
        GeneralError = 1,

        /// <summary>
        /// 参数错误（未登录）
        /// </summary>
        ParmeterErrorUnlogin = 101,

        /// <summary>
        /// 用户名不存在
        /// </summary>
        UserNameIsNotExisting = 201,

        /// <summary>
        /// 用户令牌已过期
        /// </summary>
        UserTokenHasExpired = 105,

        /// <summary>
        /// 账号或密码校验失败
        /// </summary>
        VERIFICATION_FAILED = 206,

        /// <summary>
        /// 缺少密码
        /// </summary>
        PASSWORD_MISSED = 207,

        /// <summary>
        /// 账号已停用
        /// </summary>
        ACCOUNT_IS_PASSIVATED = 208,

        /// <summary>
        /// 账号已停用
        /// </summary>
        ACCOUNT_PASSIVATED = 209,

        /// <summary>
        /// 邮箱未注册
        /// </summary>
        UNREGISTERED_EMAIL = 210,

        /// <summary>
        /// 手机号未注册
        /// </summary>
        UNREGISTERED_CELLPHONE = 211,

        /// <summary>
        /// 个人账号未注册
        /// </summary>
        UNREGISTERED_PERSONAL = 212,

        /// <summary>
        /// 账号在别处登录
        /// </summary>
        ELSEWHERE_LOGIN_STATUS_EXCEPTION = 213,

        /// <summary>
        /// 账号注册失败
        /// </summary>
        ACCOUNT_REGISTER_FAIL = 214,

        /// <summary>
        /// 已绑定，需要合并账号
        /// </summary>
        ALREADY_BIND_SHOULD_MERGE = 215,

        /// <summary>
        /// 联系人账号不存在
        /// </summary>
        ContactsOfAccoutNotExists = 216,

        /// <summary>
        /// 联系信息错误
        /// </summary>
        ContractInfoError = 217,

        /// <summary>
        /// 验证码已过期
        /// </summary>
        VerifyCodeHasExpires = 218,

        /// <summary>
        /// 联系人账号数超出限制
        /// </summary>
        ContactsAccountLimit = 219,

        /// <summary>
        /// 超出限制
        /// </summary>
        EXCEED_LIMIT = 220,

        /// <summary>
        /// 网络不可用
        /// </summary>
        NETWORK_NOT_AVAILABLE = 221,
    }

    /// <summary>
    /// 扩展错误码（响应头 X-IS-Error-Code-Ext）
    /// </summary>
    public enum ErrorCodeExt
    {
    }

    /// <summary>
    /// 登录账号类型，名称小写后作为 type 参数发送
    /// </summary>
    public enum LoginType
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        Email = 0,

        /// <summary>
        /// 手机号
        /// </summary>
        Mobile = 1,
    }

    /// <summary>
    /// 额度变更原因
    /// </summary>
    public enum QuotaBonusReason
    {
        /// <summary>
        /// 添加名片
        /// </summary>
        AddNameCard = 0,

        /// <summary>
        /// 每月增加
        /// </summary>
        MonthlyAdd = 1,
    }
}
