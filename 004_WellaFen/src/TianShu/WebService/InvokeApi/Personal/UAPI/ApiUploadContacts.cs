/*
 * Supplies the URI for uploading contacts under a temporary token. The token is placed after
 * token= in the uapi "upload_contact" query by plain concatenation. This class sets no request
 * body and reads no result.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.UAPI
{
    public class ApiUploadContacts : ApiBase
    {
        #region Public Properties

        #endregion

        #region Constructors

        public ApiUploadContacts(string temporaryToken)
        {
            _tempToken = temporaryToken;
        }

        #endregion

        #region Overrides

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "uapi")  + "upload_contact?token=" + _tempToken;

            }
        }
        #endregion

        #region Private fields and methods

        private readonly string _tempToken;

        #endregion
    }
}
