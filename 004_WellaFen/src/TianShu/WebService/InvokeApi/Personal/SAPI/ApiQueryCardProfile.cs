/*
 * Fetches a card profile. The response body packs a vCard followed by optional front and back JPEG
 * images, and a header gives each part's byte length. HandleOkResponse reads the three size
 * headers and slices the body in that fixed order. It parses the first slice as UTF-8 vCard text
 * and keeps the image slices as raw bytes.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Personal.SAPI
{
    using System.Linq;
    using System.Net;
    using System.Text;
    using WellaFen.TianShu.VCardProtocal;
    using WellaFen.TianShu.WebService.InvokeApi.Utility;

    public class ApiQueryCardProfile : ApiBase
    {
        private readonly string _token;
        private readonly string _userId;
        private readonly string _fileName;

        /// <summary>
        /// All three results stay null when no vCard size is reported, and each image stays null
        /// when its size header is absent, blank or zero.
        /// </summary>
        public VCard VCardData { get; private set; }

        public byte[] FrontImageInfo { get; private set; }

        public byte[] BackgroundImageInfo { get; private set; }

        public ApiQueryCardProfile(string token, string userId, string fileName)
        {
            this._token = token;
            this._userId = userId;
            this._fileName = fileName;
        }

        protected override string RequestUriString
        {
            get
            {
                return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "sapi") + string.Format(
                    "query_card_profile?token={0}&user_id={1}&file_name={2}",
                    this._token,
                    this._userId,
                    this._fileName);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var vcardSize = 0;
            var frontJpgSize = 0;
            var backJpgSize = 0;

            // A missing header makes the indexer return null, so the blank check also covers
            // absence. The image headers are additionally checked against AllKeys.
            if (!string.IsNullOrWhiteSpace(response.Headers["X-IS-VCF-Size"]))
            {
                vcardSize = int.Parse(response.Headers["X-IS-VCF-Size"]);
            }

            if (response.Headers.AllKeys.Contains("X-IS-FJPG-Size")
                && !string.IsNullOrWhiteSpace(response.Headers["X-IS-FJPG-Size"]))
            {
                frontJpgSize = int.Parse(response.Headers["X-IS-FJPG-Size"]);
            }

            if (response.Headers.AllKeys.Contains("X-IS-BJPG-Size")
                && !string.IsNullOrWhiteSpace(response.Headers["X-IS-BJPG-Size"]))
            {
                backJpgSize = int.Parse(response.Headers["X-IS-BJPG-Size"]);
            }

            // Without a vCard length the image offsets cannot be derived, so nothing is read from
            // the body.
            if (vcardSize == 0)
            {
                return;
            }

            var responseData = response.GetContent();

            var vcardData = new byte[vcardSize];
            for (var i = 0; i < vcardSize; i++)
            {
                vcardData[i] = responseData[i];
            }

            this.VCardData = VCard.Parse(Encoding.UTF8.GetString(vcardData, 0, vcardData.Length));

            // Offsets are cumulative. With sizes 100, 2000 and 500, the vCard is bytes 0–99, the
            // front image is bytes 100–2099 and the back image is bytes 2100–2599.
            if (frontJpgSize > 0)
            {
                this.FrontImageInfo = new byte[frontJpgSize];
                for (var i = 0; i < frontJpgSize; i++)
                {
                    this.FrontImageInfo[i] = responseData[i + vcardSize];
                }
            }

            if (backJpgSize > 0)
            {
                this.BackgroundImageInfo = new byte[backJpgSize];
                for (var i = 0; i < backJpgSize; i++)
                {
                    this.BackgroundImageInfo[i] = responseData[i + vcardSize + frontJpgSize];
                }
            }
        }
    }
}
