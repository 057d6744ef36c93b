/*
 * Static checks that throw ArgumentException, or ArgumentNullException for null, when a string
 * breaks a format rule and return nothing when it passes. Validate first rejects null or empty
 * text, then range-checks the ParamType through its extension method and switches on it to apply
 * that type's length and character rules. ValidatePassword and ValidateEmail are separate,
 * standalone checks. Length limits count string characters through string.Length.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using WellaFen.TianShu.VCardProtocal.Enums;

namespace WellaFen.TianShu.VCardProtocal {
    /// <summary>
    /// 负责验证字符串长度、内容，EMAIL 等参数。
    /// </summary>
    public static class ParamValidater {
        /// <summary>
        ///  检验参数是否符合名片全球通服务器 API 规范
        /// </summary>
        /// <param name="paramType">参数类型</param>
        /// <param name="param">要检验的参数</param>
        public static void Validate(ParamType paramType, string param) {
            // Runs before any type rule, so every case below can assume at least one character;
            // this is why S64T and S64U only test the upper bound.
            if (string.IsNullOrEmpty(param)) {
                throw new ArgumentException("Parameter should not be empty.", "param");
            }
            // Validate() throws a plain Exception, not an ArgumentException, for a ParamType
            // outside S64E..S20D.
            switch (paramType.Validate()) {
                case ParamType.S64E:
                    // 规则：长度为 6~64 个字节，字符范围：数字，字母，'.' '_' '@' '-'
                    if (param.Length > 64 || param.Length < 6) {
                        throw new ArgumentException("S64E string length should be 6~64", param);
                    }

                    if (param.ToCharArray().Any(
                        c => !(
                            ((c >= '0') && (c <= '9')) ||
                            ((c >= 'A') && (c <= 'Z')) ||
                            ((c >= 'a') && (c <= 'z')) ||
                            (c == '.') || (c == '_') || (c == '@') || (c == '-')
                        )
                        )
                    ) {
                        throw new ArgumentException("Allowed characters for S64E are A-Z, a-z, 0-9, '.', '_', '@' and '-'");
                    }
                    break;
                // The same character set as S64E, but without '@' and with no lower bound beyond
                // the non-empty check above.
                case ParamType.S64T:
                    // 规则：长度不超过 64 个字节，字符范围：数字，字母，'.' '_' '-'
                    if (param.Length > 64) {
                        throw new ArgumentException("S64T string length should be 1~64", param);
                    }

                    if (param.ToCharArray().Any(
                        c =>
                            !(
                                ((c >= '0') && (c <= '9')) ||
                                ((c >= 'A') && (c <= 'Z')) ||
                                ((c >= 'a') && (c <= 'z')) ||
                                (c == '.') || (c == '_') || (c == '-'))
                        )
                    ) {
                        throw new ArgumentException("Allowed characters for S64T are A-Z, a-z, 0-9, '.', '_', and '-'");
                    }
                    break;
                // Only the length is limited; any characters are accepted.
                case ParamType.S64U:
                    // 规则：长度不超过 64 个字节
                    if (param.Length > 64) {
                        throw new ArgumentException("S64U string length should be 1~64", param);
                    }
                    break;

                // Only lowercase hex is accepted, so "0123456789ABCDEF" fails on its capitals even
                // though its length is exactly 16.
                case ParamType.S16P:
                    // 规则：长度为 16 字节，字符范围： 数字， a b c d e f
                    if (param.Length != 16) {
                        throw new ArgumentException("S16P string length must be 16", param);
                    }

                    if (param.ToCharArray().Any(c => !(((c >= '0') && (c <= '9')) || ((c >= 'a') && (c <= 'f'))))) {
                        throw new ArgumentException("Allowed characters for S16P are 0-9, a-f. Please call String.ToShortMD5() extension method.");
                    }
                    break;
                // The length test alone is not enough: "9223372036854775808" has 19 characters but
                // is one more than Int64.MaxValue, so parsing it throws OverflowException, which
                // is rethrown as ArgumentException.
                case ParamType.S20I:
                    // 规则：长度不超过 20 位，不超过 64 位有符号整数
                    if (param.Length > 20) {
                        throw new ArgumentException("S20I string length should be 1-20", param);
                    }

                    try {
                        // The parsed value is discarded; the call only serves as a format and
                        // range test.
                        Int64.Parse(param);
                    } catch (FormatException ex) {
                        // Both parse failures are wrapped with the original exception as the inner
                        // exception, so callers only need to catch ArgumentException.
                        throw new ArgumentException("The S20I string has formatting problems and cannot be parsed as a 64bit integer", ex);
                    } catch (OverflowException ex) {
                        throw new ArgumentException("The S20I string overflows when being parsed as a 64bit integer.", ex);
                    }

                    break;
                // The comparison is exact, so " 1" or "01" is rejected.
                case ParamType.S1B:
                    if (param != "0" && param != "1") throw new ArgumentException("S1B strings must be either \"0\" or \"1\".", param);
                    break;
                case ParamType.S20D:
                    // 规则：长度不超过 20 位，double类型大小
                    if (param.Length > 20) {
                        throw new ArgumentException("S20D string length should be 1-20", param);
                    }

                    try {
                        // The parsed result is discarded, as for S20I; only the exceptions matter.
                        Double.Parse(param);
                    } catch (FormatException ex) {
                        throw new ArgumentException("The S20D string has formatting problems and cannot be parsed as a double", ex);
                    } catch (OverflowException ex) {
                        throw new ArgumentException("The S20D string overflows when being parsed as a double.", ex);
                    }

                    break;
            }
        }

        /// <summary>
        /// 检验 password 是否符合规范
        /// </summary>
        /// <param name="password">要检验的 password</param>
        public static void ValidatePassword(string password) {
            if (password == null) {
                throw new ArgumentNullException("password");
            }

            // Only a minimum length is enforced, so "abc12" is rejected while any six characters
            // pass.
            if (password.Length < 6) {
                throw new ArgumentException("Password must contain at least 6 characters.", "password");
            }
        }

        /// <summary>
        /// 检验 email 是否符合规范
        /// </summary>
        /// <param name="email">要检验的 email</param>
        public static void ValidateEmail(string email) {
            if (email == null) {
                throw new ArgumentNullException("email");
            }

            bool isMatch = Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

            if (!isMatch) {
                throw new ArgumentException("Email format is not correct", "email");
            }
        }
    }

}
