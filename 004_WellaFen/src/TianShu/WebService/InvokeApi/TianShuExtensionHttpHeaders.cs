namespace WellaFen.TianShu.WebService.InvokeApi
{
    /// <summary>
    /// 天枢扩展的 HTTP 头信息。
    /// </summary>
    public static class TianShuExtensionHttpHeaders
    {
        /// <summary>
        /// 错误码。
        /// </summary>
        public const string ErrorCode = "X-IS-Error-Code";

        /// <summary>
        /// 扩展错误码。
        /// </summary>
        public const string ErrorCodeExt = "X-IS-Error-Code-Ext";

        /// <summary>
        /// 错误信息。
        /// </summary>
        public const string ErrorMsg = "X-IS-Error-Msg";

        /// <summary>
        /// 邮箱接收门户。
        /// </summary>
        public const string EmailPortal = "X-IS-Email-Portal";

        /// <summary>
        /// 交换 Token。
        /// </summary>
        public const string ExchangeToken = "X-IS-Exchange-Token";

        /// <summary>
        /// Token 延期后的剩余有效时间（单位为秒）。
        /// </summary>
        public const string ExpiryExtended = "X-IS-Expiry-Extended";

        /// <summary>
        /// 剩余有效时间（单位为秒）。
        /// </summary>
        public const string TimeLeft = "X-IS-Time-Left";

        /// <summary>
        /// Token。
        /// </summary>
        public const string Token = "X-IS-Token";

        /// <summary>
        /// 下一个 Token 的过期时间， 单位为秒。
        /// </summary>
        public const string TokenExpires = "X-IS-Token-Expires";

        /// <summary>
        /// 用户Id。
        /// </summary>
        public const string UserId = "X-IS-UserID";

        /// <summary>
        /// 修改版本号。
        /// </summary>
        public const string Revision = "X-IS-Revision";

        /// <summary>
        /// 存储实例名。
        /// </summary>
        public const string Storage = "X-IS-Storage";

        /// <summary>
        /// 文件名。
        /// </summary>
        public const string FileName = "X-IS-File-Name";

        /// <summary>
        /// 上传Token。
        /// </summary>
        public const string UploadToken = "X-IS-Upload-Token";

        /// <summary>
        /// 已上传的长度。
        /// </summary>
        public const string UploadedLength = "X-IS-Uploaded-Length";

        /// <summary>
        /// 消息Id。
        /// </summary>
        public const string MessageId = "X-IS-Message-ID";

        /// <summary>
        /// 消息数字。
        /// </summary>
        public const string MessageNum = "X-IS-Msg-Num";

        /// <summary>
        /// 消息数字（最后更新时间）。
        /// </summary>
        public const string MessageNumByTime = "X-IS-Msg-Num-By-Time";

        /// <summary>
        /// 购买地址。
        /// </summary>
        public const string PurchaseUrl = "X-IS-Purchase-URL";

        /// <summary>
        /// 优惠码状态。
        /// </summary>
        public const string CouponStatus = "X-IS-Coupon-Status";

        /// <summary>
        /// 总的字节数。
        /// </summary>
        public const string TotalSize = "X-IS-Total-Size";

        /// <summary>
        /// 限制值。
        /// </summary>
        public const string LimitValue = "X-IS-Limit-Value";

        /// <summary>
        /// 更新的 Url。
        /// </summary>
        public const string UpdateUrl = "X-IS-Update-URL";

        /// <summary>
        /// 更新说明。
        /// </summary>
        public const string UpdateNote = "X-IS-Update-Note";

        /// <summary>
        /// 更新版本号。
        /// </summary>
        public const string UpdateVersion = "X-IS-Update-Version";

        /// <summary>
        /// 重要性。
        /// </summary>
        public const string Importance = "X-IS-Importance";

        /// <summary>
        /// 通知。
        /// </summary>
        public const string Notification = "X-IS-Notification";

        /// <summary>
        /// 通知数字。
        /// </summary>
        public const string NotificationNum = "X-IS-Notification-Num";

        /// <summary>
        /// 内容长度。
        /// </summary>
        public const string ContentLength = "Content-Length";

        /// <summary>
        /// 短信 Token。
        /// </summary>
        public const string SmsToken = "X-IS-SMS-Token";

        /// <summary>
        /// 移动设备状态。
        /// </summary>
        public const string MobileState = "X-IS-Mobile-State";

        /// <summary>
        /// 用户信息的版本号。
        /// </summary>
        public const string ProfileKey = "X-IS-Profile-Key";
    }
}
