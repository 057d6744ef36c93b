/*
 * Names the notification message kinds, each with a fixed integer code.
 */
namespace WellaFen.TianShu.WebService.RequestEntity.Personal.Notification
{
    /// <summary>
    /// 消息Notification的类别枚举
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// Zero is an unset field's default, so unassigned values read as Unknown.
        /// </summary>
        Unknown = 0,
        GetGeneral = 1,

        MessageRead = 2,

        GetFolderUpdated = 3,

        GetCardSent = 4,

        SendCardSent = 5,

        SendCardSaved = 6,

        DPSChangeTaskStatus = 7,

        /// <summary>
        /// Codes skip 8, and 15 through 17 have no member.
        /// </summary>
        UserProfileOrSettingsChanged = 9,

        Updated5D = 10,

        SomeoneSendMessage = 11,

        RelationshipNotification = 12,

        PromotionEvents = 13,

        CustomCardChanged = 14,

        /// <summary>
        /// Exchange维护的用户
        /// </summary>
        ExchangeRequired = 18
    }
}
