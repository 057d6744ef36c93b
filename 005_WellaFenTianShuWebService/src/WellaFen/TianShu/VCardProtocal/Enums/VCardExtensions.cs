using System;

namespace WellaFen.TianShu.VCardProtocal.Enums
{
    /// <summary>
    ///     Extension methods for vCard
    /// </summary>
    public static class VCardExtensions
    {
        /// <summary>
        ///     Convert encoding enum value to label value
        /// </summary>
        /// <param name="value">Encoding enum value</param>
        /// <returns>
        ///     Encoding label value without the quotation marks
        ///     If the value passed in is not a valid encoding, return an empty string
        /// </returns>
        public static string ToLabelValue(this Encoding value)
        {
            // Unlisted values, including out-of-range ints cast to Encoding, fall through to the
            // empty string rather than throwing.
            switch (value)
            {
                case Encoding.SevenBit:
                    return "7BIT";
                case Encoding.Base64:
                    return "BASE64";
                // VCard.ParseCore searches raw lines for this exact label to decide when to join
                // soft line breaks, so changing it changes parsing.
                case Encoding.QuotedPrintable:
                    return "QUOTED-PRINTABLE";
                case Encoding.EightBit:
                    return "8BIT";
            }
            return "";
        }
    }
}
