/*
 * Maps Encoding members to their text labels, for example QuotedPrintable to "QUOTED-PRINTABLE";
 * an unmapped value yields an empty string. VCard's parser searches raw lines for the
 * QuotedPrintable label.
 */
namespace WellaFen.TianShu.VCardProtocal.Enums {
    public static class VCardExtensions {
        public static string ToLabelValue(this Encoding value) {
            switch (value) {
                case Encoding.SevenBit:   return "7BIT";
                case Encoding.Base64:           return "BASE64";
                case Encoding.QuotedPrintable: return "QUOTED-PRINTABLE";
                case Encoding.EightBit: return "8BIT";
                default:                        return "";
            }
        }
    }
}
