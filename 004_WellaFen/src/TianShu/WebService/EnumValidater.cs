/*
 * Extension methods that check an enum value lies in the range the server understands and return
 * it unchanged. Because the value comes back, the check can be chained, as ParamValidater and
 * HttpHeaderAnalyzer do. Most checks compare the numeric value against the first and last named
 * members, so any value between them passes even if no member has it. The HttpHeader check has
 * only a lower bound. Out-of-range values throw a plain Exception naming the type and the number.
 * GetAllLanguageBits builds a mask with the low 19 bits set.
 */
using System;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     服务端识别的枚举值定义，进行基本的检查
    /// </summary>
    public static class EnumValidater
    {
        /// <summary>
        ///     所有语言的对应二进制值加起来
        /// </summary>
        private static int allLanguageBits;

        #region Methods/Interface

        public static BcrLanguages Validate(this BcrLanguages languages)
        {
            var value = (int) languages;
            // Accepts any integer from the value of English to the value of Vietnamese, inclusive.
            if (value < (int) BcrLanguages.English || value > (int) BcrLanguages.Vietnamese) {
                throw new Exception(string.Format("Invalid BcrLanguages value: {0}", (int) languages));
            }

            return languages;
        }

        /// <summary>
        ///     获得所有语言的对应二进制值加起来的结果
        /// </summary>
        public static int GetAllLanguageBits
        {
            get
            {
                if (allLanguageBits != 0) {
                    return allLanguageBits;
                }

                // Setting bits 0 through 18 gives 2^19 - 1 = 524287.
                var bits = 0;
                for (var i = 0; i < 19; i++) {
                    bits |= (1 << i);
                }

                return bits;
            }
        }

        /// <summary>
        ///     检查是否为合法的裁剪模式枚举值
        /// </summary>
        public static CroppingMode Validate(this CroppingMode mode)
        {
            // Enum comparisons use the underlying values, so NoCrop and AutoCrop are the inclusive
            // ends.
            if (mode < CroppingMode.NoCrop || mode > CroppingMode.AutoCrop) {
                throw new Exception(string.Format("Invalid CroppingMode value: {0}", (int) mode));
            }

            return mode;
        }

        /// <summary>
        ///     检查是否为合法的 HTTP header 枚举值
        /// </summary>
        public static HttpHeader Validate(this HttpHeader header)
        {
            var value = (int) header;
            // Only a lower bound is checked, so any value at or above RespVersion passes,
            // including values no member names.
            if (value < (int) HttpHeader.RespVersion) {
                throw new Exception(string.Format("Invalid HttpHeader value: {0}", value));
            }

            return header;
        }

        /// <summary>
        ///     检查是否为合法的登录方式枚举值
        /// </summary>
        public static LoginType Validate(this LoginType type)
        {
            var value = (int) type;
            // TypePassword and TypeFacebook are the inclusive ends of the accepted range.
            if (value < (int) LoginType.TypePassword || value > (int) LoginType.TypeFacebook) {
                throw new Exception(string.Format("Invalid LoginType value: {0}", (int) type));
            }

            return type;
        }

        /// <summary>
        ///     检查是否为合法的参数类型枚举值
        /// </summary>
        public static ParamType Validate(this ParamType type)
        {
            // ParamValidater.Validate runs this check before its switch, so a ParamType outside
            // S64E to S20D throws here.
            if (type < ParamType.S64E || type > ParamType.S20D) {
                throw new Exception(string.Format("Invalid ParamType value: {0}", (int) type));
            }

            return type;
        }

        /// <summary>
        ///     检查是否为合法的额度变更原因枚举值
        /// </summary>
        public static QuotaBonusReason Validate(this QuotaBonusReason reason)
        {
            var value = (int) reason;
            // AddNameCard and MonthlyAdd are the inclusive ends of the accepted range.
            if (value < (int) QuotaBonusReason.AddNameCard ||
                value > (int) QuotaBonusReason.MonthlyAdd)
            {
                throw new Exception(string.Format("Invalid QuotaBonusReason enum value: {0}", value));
            }

            return reason;
        }

        /// <summary>
        ///     检查是否为合法的 HTTP method 枚举值
        /// </summary>
        public static RequestMethod Validate(this RequestMethod method)
        {
            // Only values from Get to Post, inclusive, pass.
            if (method < RequestMethod.Get || method > RequestMethod.Post) {
                throw new Exception(string.Format("Invalid RequestMethod value: {0}", (int) method));
            }

            return method;
        }

        /// <summary>
        ///     检查是否为合法的名片夹同步操作枚举值
        /// </summary>
        public static SyncOperation Validate(this SyncOperation operation)
        {
            // Add and ModifyTags are the inclusive ends of the accepted range.
            if (operation < SyncOperation.Add || operation > SyncOperation.ModifyTags) {
                throw new Exception(string.Format("Invalid SyncOperation value: {0}", (int) operation));
            }

            return operation;
        }

        /// <summary>
        ///     检查是否是合理的购买对话框选项枚举
        /// </summary>
        public static PurchaseDialogOption Validate(this PurchaseDialogOption option)
        {
            var b = (int) option;
            // NewDialog and Both are the inclusive ends of the accepted range.
            if (b < (int) PurchaseDialogOption.NewDialog || b > (int) PurchaseDialogOption.Both) {
                throw new Exception(string.Format("Invalid PurchaseDialogOption value: {0}", (int) option));
            }

            return option;
        }

        #endregion
    }
}
