/*
 * Checks string parameters before they are placed into request URLs, and throws ArgumentException
 * at the first broken rule. Validate first rejects null or empty input. It then checks the
 * ParamType itself through EnumValidater and applies that type's length and character rules.
 * ValidatePassword and ValidateEmail are separate checks for passwords and email addresses.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     参数合法性验证工具类
    /// </summary>
    public static class ParamValidater
    {
        #region Interface

        /// <summary>
        ///     验证指定类型的字符串
        /// </summary>
        /// <param name="paramType"> 参数类型 </param>
        /// <param name="param"> 参数字符串 </param>
        public static void Validate(ParamType paramType, string param)
        {
            // Because of this check every type needs at least one character, which is why the
            // length messages below start at 1.
            if (string.IsNullOrEmpty(param)) {
                throw new ArgumentException("Parameter should not be empty.", "param");
            }

            switch (EnumValidater.Validate(paramType)) {
                case ParamType.S64E:
                    // S64E needs 6 to 64 characters from letters, digits, '.', '_', '@' and '-'.
                    // For example, "a_b.c-1" passes, while "abc" is too short.
                    if (param.Length > 64 || param.Length < 6) {
                        throw new ArgumentException("S64E string length should be 6~64", param);
                    }
                    if (param.Any(c => !(c >= '0' && c <= '9') &&
                                       !(c >= 'A' && c <= 'Z') && !(c >= 'a' && c <= 'z') &&
                                       !(c == '.' || c == '_' || c == '@' || c == '-'))) {
                        throw new ArgumentException("Allowed characters for S64E are A-Z, a-z, 0-9, '.', '_', '@' and '-'");
                    }
                    break;
                case ParamType.S64T:
                    // S64T uses the same character set as S64E but without '@'. It has no minimum
                    // length beyond the non-empty check.
                    if (param.Length > 64) {
                        throw new ArgumentException("S64T string length should be 1~64", param);
                    }
                    if (param.Any(c => !(c >= '0' && c <= '9') && !(c >= 'A' && c <= 'Z')
                                       && !(c >= 'a' && c <= 'z') && !(c == '.' || c == '_' || c == '-')))
                    {
                        throw new ArgumentException("Allowed characters for S64T are A-Z, a-z, 0-9, '.', '_', and '-'");
                    }
                    break;
                case ParamType.S64U:
                    // Only the length is limited, and any characters pass.
                    if (param.Length > 64) {
                        throw new ArgumentException("S64U string length should be 1~64", param);
                    }
                    break;
                case ParamType.S16P:
                    // S16P needs exactly 16 lowercase hex characters. Uppercase A to F is
                    // rejected.
                    if (param.Length != 16) {
                        throw new ArgumentException("S16P string length must be 16", param);
                    }
                    // MD5 hash should be numeric and letter 'a' to 'f'
                    if (param.Any(c => !(c >= '0' && c <= '9') && !(c >= 'a' && c <= 'f'))) {
                        throw new ArgumentException("Allowed characters for S16P are 0-9, a-f. Please call String.ToShortMD5() extension method.");
                    }
                    break;
                case ParamType.S20I:
                    if (param.Length > 20) {
                        // Twenty characters is enough for long.MinValue, which is 20 characters
                        // long. long.Parse then rejects anything outside the 64-bit range; for
                        // example, 9223372036854775808 overflows.
                        throw new ArgumentException("S20I string length should be 1-20", param);
                    }
                    try {
                        long.Parse(param);
                    }
                    catch (FormatException e) {
                        throw new ArgumentException("The S20I string has formatting problems and cannot be parsed as a 64bit integer", e);
                    }
                    catch (OverflowException e) {
                        throw new ArgumentException("The S20I string overflows when being parsed as a 64bit integer.", e);
                    }
                    break;
                case ParamType.S1B:
                    // Only the exact strings "0" and "1" pass.
                    if (param != "0" && param != "1") {
                        throw new ArgumentException("S1B strings must be either \"0\" or \"1\".", param);
                    }
                    break;
                case ParamType.S20D:
                    if (param.Length > 20) {
                        throw new ArgumentException("S20D string length should be 1-20", param);
                    }
                    try {
                        // double.Parse uses the current culture, so whether "1.5" or "1,5" passes
                        // depends on the thread's culture.
                        double.Parse(param);
                    }
                    catch (FormatException e) {
                        throw new ArgumentException("The S20D string has formatting problems and cannot be parsed as a double", e);
                    }
                    catch (OverflowException e) {
                        throw new ArgumentException("The S20D string overflows when being parsed as a double.", e);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        ///     验证密码
        /// </summary>
        /// <param name="password"> 密码字符串 </param>
        public static void ValidatePassword(string password)
        {
            if (password == null) {
                throw new ArgumentNullException("password");
            }
            // Only the length is checked. Null throws ArgumentNullException, and fewer than 6
            // characters throws ArgumentException.
            if (password.Length < 6) {
                throw new ArgumentException("Password must contain at least 6 characters.", "password");
            }
        }

        /// <summary>
        ///     验证电子邮件地址
        /// </summary>
        /// <param name="email"> 电子邮件地址 </param>
        public static void ValidateEmail(string email)
        {
            // The || short-circuits, so the last character is read only for non-empty input.
            if (string.IsNullOrEmpty(email) || !char.IsLetterOrDigit(email[email.Length - 1])) {
                throw new ArgumentException("An email address should end with an English letter or a digit.");
            }

            var pattern = @"^([a-zA-Z0-9._-])+@([a-zA-Z0-9_-])+((\.[a-zA-Z0-9_-]+)*)\.[a-zA-Z0-9_-]{2,4}$";
            if (!Regex.IsMatch(email, pattern)) {
                throw new ArgumentException("Email format is not correct");
            }
        }

        #endregion
    }
}
