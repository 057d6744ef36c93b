/*
 * Gives HttpHeader and LoginType a ToDescription call that forwards to the generic ToDescription
 * for their type.
 */
namespace WellaFen.Tianshu.WebService
{
    public static class WebServiceExtension
    {
        public static string ToDescription(this HttpHeader header)
        {
            return header.ToDescription<HttpHeader>();
        }

        public static string ToDescription(this LoginType type)
        {
            return type.ToDescription<LoginType>();
        }
    }
}
