using System.Linq;
using System.Net;
using System.Text;
using WellaFen.TianShu.VCardProtocal;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    /// <summary>
    /// 查询指定收藏的信息
    /// </summary>
    public class ApiQueryCardProfile : ApiBase
    {
        /// <summary>
        /// Access token.
        /// </summary>
        private readonly string _token;
        /// <summary>
        /// Id of the user whose card is to be fetched.
        /// </summary>
        private readonly string _userId;
        /// <summary>
        /// Name of the file of VCard..
        /// </summary>
        private readonly string _fileName;

        /// <summary>
        /// The vcard, or null if the process failed.
        /// </summary>
        public VCard VCardData { get; private set; }

        /// <summary>
        /// The fjpg, or null if the process failed.
        /// </summary>
        public byte[] FrontImageInfo { get; private set; }

        /// <summary>
        /// The bjpg, or null if the process failed.
        /// </summary>
        public byte[] BackgroundImageInfo { get; private set; }

        /// <summary>
        /// 查询指定收藏的信息
        /// </summary>
        /// <param name="token"></param>
        /// <param name="userId"></param>
        /// <param name="fileName"></param>
        public ApiQueryCardProfile(string token, string userId, string fileName)
        {
            _token = token;
            _userId = userId;
            _fileName = fileName;
        }

        /// <summary>
        /// API URL.
        /// </summary>
        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") +
                    "query_card_profile?" +
                    string.Format("token={0}&user_id={1}&file_name={2}",
                    _token, _userId, _fileName);
            }
        }

        /// <summary>
        /// Should throws all the exceptions it detect.
        /// </summary>
        /// <param name="response"></param>
        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var vcardSize = 0;
            var fjpgSize = 0;
            var bjpgSize = 0;
            if (!string.IsNullOrWhiteSpace(response.Headers["X-IS-VCF-Size"]))
            {
                vcardSize = int.Parse(response.Headers["X-IS-VCF-Size"]);
            }

            // Unlike the vCard header, both image headers are optional and default to 0.
            if (response.Headers.AllKeys.Contains("X-IS-FJPG-Size")
                && !string.IsNullOrWhiteSpace(response.Headers["X-IS-FJPG-Size"]))
            {
                fjpgSize = int.Parse(response.Headers["X-IS-FJPG-Size"]);
            }

            if (response.Headers.AllKeys.Contains("X-IS-BJPG-Size")
                && !string.IsNullOrWhiteSpace(response.Headers["X-IS-BJPG-Size"]))
            {
                bjpgSize = int.Parse(response.Headers["X-IS-BJPG-Size"]);
            }

            // With no vCard size header, or a size of zero, no body is read, so VCardData and both
            // images stay null even if image sizes were sent.
            if (vcardSize == 0)
            {
                return;
            }

            // The body holds the vCard bytes, then the front image, then the back image, with no
            // separators. The header sizes are the only way to split it. For example, sizes 300,
            // 2000 and 1500 put the front image at offsets 300 to 2299 and the back image from
            // 2300 on.
            var buffer = response.GetContent();
            var contactsBytes = new byte[vcardSize];
            for (var i = 0; i < vcardSize; i++)
            {
                contactsBytes[i] = buffer[i];
            }

            // The vCard part is decoded as UTF-8 before parsing.
            VCardData = VCard.Parse(Encoding.UTF8.GetString(contactsBytes, 0, contactsBytes.Length));


            if (fjpgSize > 0)
            {
                FrontImageInfo = new byte[fjpgSize];
                for (var i = 0; i < fjpgSize; ++i)
                {
                    // The front image starts right after the vCard bytes.
                    FrontImageInfo[i] = buffer[i + vcardSize];
                }
            }

            if (bjpgSize > 0)
            {
                BackgroundImageInfo = new byte[bjpgSize];
                for (var i = 0; i < bjpgSize; ++i)
                {
                    // The back image offset adds the front size. This is still correct when no
                    // front image was sent, because fjpgSize is then 0.
                    BackgroundImageInfo[i] = buffer[i + vcardSize + fjpgSize];
                }
            }
        }
    }
}
