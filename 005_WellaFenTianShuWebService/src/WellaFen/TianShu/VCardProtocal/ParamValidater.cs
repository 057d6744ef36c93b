/*
 * Checks string parameters against fixed formats chosen by ParamType, with separate password and
 * email checks. Validate rejects null or empty input first, then range-checks the type, then
 * switches to one case per format. Each case either breaks or throws ArgumentException, so a
 * normal return means the string passed. Nothing is returned or normalised.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace WellaFen.TianShu.VCardProtocal
{
    public static class ParamValidater
    {
        public static void Validate(ParamType paramType, string param)
        {
            if (String.IsNullOrEmpty(param))
            {
                throw new ArgumentException("Parameter should not be empty.", "param");
            }

            // An out-of-range type throws System.Exception from the range check, while every
            // format failure below throws ArgumentException, so callers catching only
            // ArgumentException will not catch a bad type.
            switch (paramType.Validate())
            {
                case ParamType.S64E:
//vCard 支持的字符将有A-Z, a-z and 0-9, “.”, “_”, “@” and “-”
                    if (param.Length > 64 || param.Length < 6)
                    {
                        throw new ArgumentException("S64E string length should be 6~64", param);
                    }
                    if (param.ToCharArray().Any(
                        c =>
                        (c < '0' || c > '9') &&
                        (c < 'A' || c > 'Z') &&
                        (c < 'a' || c > 'z') &&
                        c != '.' &&
                        c != '_' &&
                        c != '@' &&
                        c != '-'))
                    {
                        throw new ArgumentException(
                            "Allowed characters for S64E are A-Z, a-z, 0-9, '.', '_', '@' and '-'");
                    }
                    break;
                // The lower bound of 1 comes from the empty check above; the character set matches
                // S64E without '@'.
                case ParamType.S64T:
                    if (param.Length > 64)
                    {
                        throw new ArgumentException("S64T string length should be 1~64", param);
                    }
                    if (param.ToCharArray().Any(
                        c =>
                        (c < '0' || c > '9') &&
                        (c < 'A' || c > 'Z') &&
                        (c < 'a' || c > 'z') &&
                        c != '.' &&
                        c != '_' &&
                        c != '-'))
                    {
                        throw
                            new ArgumentException(
                                "Allowed characters for S64T are A-Z, a-z, 0-9, '.', '_', and '-'");
                    }
                    break;
                // Only the length is limited; any characters, including spaces and non-ASCII, are
                // accepted.
                case ParamType.S64U:
                    if (param.Length > 64)
                    {
                        throw
                            new ArgumentException("S64U string length should be 1~64", param);
                    }
                    break;
                // Exactly 16 lowercase hex digits; "0123456789ABCDEF" fails because uppercase A-F
                // fall outside both ranges.
                case ParamType.S16P:
                    if (param.Length != 16)
                    {
                        throw new ArgumentException("S16P string length must be 16", param);
                    }
                    if (param.ToCharArray().Any(
                        c =>
                        (c < '0' || c > '9') &&
                        (c < 'a' || c > 'f')))
                    {
                        throw new ArgumentException(
                            "Allowed characters for S16P are 0-9, a-f. Please call String.ToShortMD5() extension method.");
                    }
                    break;
                // Passing the length check does not mean the value fits: Int64 tops out at
                // 9223372036854775807 (19 digits), so "99999999999999999999" passes here and is
                // then rejected through the OverflowException branch.
                case ParamType.S20I:
                    if (param.Length > 20)
                    {
                        throw new ArgumentException("S20I string length should be 1-20", param);
                    }
                    try
                    {
                        Int64.Parse(param);
                    }
                    catch (FormatException ex)
                    {
                        throw new
                            ArgumentException(
                            "The S20I string has formatting problems and cannot be parsed as a 64bit integer", ex);
                    }
                    catch (OverflowException ex)
                    {
                        throw new
                            ArgumentException(
                            "The S20I string overflows when being parsed as a 64bit integer.", ex);
                    }
                    break;
                // Exact, case-sensitive comparison, so " 1" or "01" is rejected.
                case ParamType.S1B:
                    if (param != "0" && param != "1")
                    {
                        throw
                            new ArgumentException("S1B strings must be either \"0\" or \"1\".", param);
                    }
                    break;
                // Double.Parse uses the current culture, so whether "1,5" or "1.5" parses depends
                // on the thread; the parsed value is discarded.
                case ParamType.S20D:
                    if (param.Length > 20)
                    {
                        throw new ArgumentException("S20D string length should be 1-20", param);
                    }
                    try
                    {
                        Double.Parse(param);
                    }
                    catch (FormatException ex)
                    {
                        throw new
                            ArgumentException(
                            "The S20D string has formatting problems and cannot be parsed as a double", ex);
                    }
                    catch (OverflowException ex)
                    {
                        throw new
                            ArgumentException(
                            "The S20D string overflows when being parsed as a double.", ex);
                    }
                    break;
                // The optional '+' is not counted in the 5 to 20 digits, so "+12345" passes,
                // "1234" fails, and the longest accepted string is 21 characters; spaces and
                // dashes are rejected.
                case ParamType.PhoneNumbers:
                    // Digits only, with an optional leading '+'.
                    if (!Regex.IsMatch(param, @"^\+?[0-9]{5,20}$"))
                    {
                        throw new ArgumentException("Phone numbers must be 5-20 digits with an optional leading '+'.", param);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only null and a length under 6 UTF-16 characters are rejected; content is not checked.
        /// An empty string reports the length error, not an emptiness error.
        /// </summary>
        public static void ValidatePassword(string password)
        {
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            if (password.Length < 6)
            {
                throw new ArgumentException("Password must contain at least 6 characters.", "password");
            }
        }

        public static void ValidateEmail(string email)
        {
            if (email == null)
            {
                throw new ArgumentNullException("email");
            }

            bool isMatch = Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");

            if (!isMatch)
            {
                throw new ArgumentException("Email format is not correct", "email");
            }
        }
    }
}
