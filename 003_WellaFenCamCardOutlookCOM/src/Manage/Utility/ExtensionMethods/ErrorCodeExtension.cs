using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;
using WellaFen.TianShu.WebService.RequestEntity.Common;
namespace WellaFen.CamCard.Outlook.COM.Manage.Utility.ExtensionMethods
{
    internal static class ErrorCodeExtension
    {
        /// <summary>
        /// The text of the CultureRes key "ErrorCode_" + member name, e.g. ErrorCode_UserTokenHasExpired.
        /// A code without its own key (a number the enum does not name) gets ErrorCode_Unknown with
        /// the number filled in.
        /// </summary>
        public static string GetLocalizationMessage(this ErrorCode code)
        {
            var message = CultureRes.ResourceManager.GetString("ErrorCode_" + code, CultureRes.Culture);
            return message ?? string.Format(CultureRes.ErrorCode_Unknown, (int)code);
        }
    }
}
