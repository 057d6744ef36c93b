/*
 * Builds a download_person_data request on the "sapi" root, escaping every query value with
 * Uri.EscapeDataString. It stores the response body as text in ResponseText.
 */
using System;
using System.Net;
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    public class ApiDownloadPersonData : ApiBase
    {
        public string PersonId { get; private set; }
        public string FileName { get; private set; }
        public string FolderName { get; private set; }
        public string Type { get; private set; }

        public string ResponseText { get; set; }

        protected override string RequestUriString
        {
            get
            {
                // A null Type is sent as an empty type value. Any other null property makes
                // Uri.EscapeDataString throw ArgumentNullException.
                return ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + "download_person_data?" +
                    string.Format("person_id={0}&file_name={1}&folder_name={2}&type={3}", Uri.EscapeDataString(PersonId),
                    Uri.EscapeDataString(FileName), Uri.EscapeDataString(FolderName), Uri.EscapeDataString(Type ?? string.Empty));
            }
        }

        public ApiDownloadPersonData(string personId, string fileName, string type, string folderName)
        {
            // A blank person id, file name or folder name makes the constructor return with
            // nothing set, so reading RequestUriString afterwards throws. Type is not checked.
            if (string.IsNullOrWhiteSpace(personId) || string.IsNullOrWhiteSpace(fileName) || string.IsNullOrWhiteSpace(folderName))
            {
                return;
            }

            PersonId = personId;
            FileName = fileName;
            FolderName = folderName;
            Type = type;

        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            ResponseText = response.GetString(null);

        }
    }
}
