/*
 * Downloads person data for one person, folder and file through the personal "sapi"
 * download_person_data endpoint and keeps the response body as text. Every value is escaped with
 * Uri.EscapeDataString before it goes into the URL.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// Calls download_person_data with the person id, folder name, file name and type.
    /// </summary>
    public class ApiDownloadPersonData : ApiBase
    {
        public string PersonId { get; private set; }

        public string FileName { get; private set; }

        public string FolderName { get; private set; }

        public string Type { get; private set; }

        /// <summary>
        /// Unlike the other properties it has a public setter, and it is null until an OK response
        /// is handled.
        /// </summary>
        public string ResponseText { get; set; }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                var url = string.Format("{0}download_person_data?", ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi"));
                // A null Type is sent as an empty type parameter.
                url += string.Format("person_id={0}&folder_name={1}&file_name={2}&type={3}",
                    Uri.EscapeDataString(PersonId), Uri.EscapeDataString(FolderName), Uri.EscapeDataString(FileName), Uri.EscapeDataString(Type ?? string.Empty));
                return url;
            }
        }

        #endregion

        public ApiDownloadPersonData(string personId, string fileName, string type, string folderName)
        {
            // If the person id, file name or folder name is null, empty or whitespace,
            // construction returns early and all four properties, Type included, stay null.
            if (string.IsNullOrWhiteSpace(personId)
                || string.IsNullOrWhiteSpace(fileName)
                || string.IsNullOrWhiteSpace(folderName))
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
            ResponseText = response.GetString();
        }
    }
}
