/*
 * Posts an image to the BCR_VCF5 endpoint and reads back a vCard, optionally followed by a cropped
 * image in the same body. The query string carries the fixed client and account values, and adds
 * each optional setting only when it was supplied. On an OK reply, response headers decide whether
 * the call is treated as an error, which task it belongs to and whether it is a dps-stage result.
 * When cropping was requested, the body is split at the size given by X-IS-VCF-SIZE: the leading
 * part is parsed as UTF-8 vCard text and the rest is kept as image bytes.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using WellaFen.Tianshu.VCard;

namespace WellaFen.Tianshu.WebService.BcrAPIs
{
    public class ApiBcrVcf5 : ApiPostBase
    {
        private byte[] _imgData;
        private string _clientId;
        private string _clientApp;
        private string _appId;
        private string _appKey;
        private string _account;
        private string _key;
        /// <summary>
        /// Nullable options: null leaves the matching parameter out of the address, while a value
        /// adds it, with booleans sent as 1 or 0.
        /// </summary>
        private bool? _dps;
        private int? _cost;
        private string _cardId;
        private string _taskId;
        private string _apnToken;
        private string _userId;
        private bool? _crop;

        public VCard.VCard ResultVCard { get; private set; }

        public byte[] ResultImage { get; private set; }

        public string TaskId { get; private set; }

        public bool IsDpsResult { get; private set; }

        public bool HasError { get; private set; }

        public ApiBcrVcf5(byte[] imgData,
                          string clientId,
                          string clientApp,
                          string appId,
                          string appKey,
                          string account,
                          string key,
                          bool? dps = null,
                          bool? crop = null,
                          int? cost = null,
                          string cardId = null,
                          string taskId = null,
                          string apnToken = null,
                          string userId = null)
        {
            if (imgData == null)
                throw new ArgumentNullException("imgData");
            _imgData = imgData;
            _clientId = clientId;
            _clientApp = clientApp;
            _appId = appId;
            _appKey = appKey;
            _account = account;
            _key = key;
            _dps = dps;
            _cost = cost;
            _cardId = cardId;
            _taskId = taskId;
            _apnToken = apnToken;
            _userId = userId;
            _crop = crop;
        }

        protected override object Data
        {
            get { return _imgData; }
        }

        protected override string RequestUriString
        {
            get
            {
                StringBuilder uriBuilder = new StringBuilder(BApi +
                                                             string.Format("BCR_VCF5?client_id={0}&client_app={1}&account={2}&key={3}&app_id={4}&app_key={5}",
                                                                           _clientId, _clientApp, _account, _key, _appId,
                                                                           _appKey));
                // Example: with dps true, crop false and no other options, the address ends in
                // &dps=1&crop=0 after the fixed parameters.
                if (_dps.HasValue)
                    uriBuilder.Append("&dps=").Append(_dps.Value ? 1 : 0);
                if (_cost.HasValue)
                    uriBuilder.Append("&cost=").Append(_cost);
                if (_cardId != null)
                    uriBuilder.Append("&card_id=").Append(_cardId);
                if (_taskId != null)
                    uriBuilder.Append("&task_id=").Append(_taskId);
                if (_apnToken != null)
                    uriBuilder.Append("&apn_token=").Append(_apnToken);
                if (_userId != null)
                    uriBuilder.Append("&user_id=").Append(_userId);
                if(_crop.HasValue)
                    uriBuilder.Append("&crop=").Append(_crop.Value ? 1 : 0);
                return uriBuilder.ToString();
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var cloudCheckCode = response.Headers["X-IS-CLOUD-CHECK"];
            // An X-IS-CLOUD-CHECK value that begins with 2 marks the result as an error and
            // returns before anything else is read, so TaskId, ResultVCard and ResultImage stay
            // unset.
            if (!string.IsNullOrEmpty(cloudCheckCode) && cloudCheckCode.StartsWith("2"))
            {
                HasError = true;
                return;
            }

            TaskId = response.Headers["X-IS-TASK-ID"];
            IsDpsResult = response.Headers["X-IS-DPS-STAGE"] == "1";

            var responseStream = response.GetResponseStream();
            // With no body stream, the header values are kept but no vCard is produced.
            if (responseStream == null)
                return;

            byte[] allBytes;
            // The whole body is buffered first because, with cropping, the vCard and the image
            // share one stream.
            using (var buffer = new MemoryStream())
            {
                responseStream.CopyTo(buffer);
                allBytes = buffer.ToArray();
            }

            long vcfLength;
            // Only a crop of exactly true reads the split point from X-IS-VCF-SIZE; null or false
            // treat the whole body as the vCard. A header value that is not a whole number makes
            // long.Parse throw.
            if (_crop == true)
            {
                vcfLength = long.Parse(response.Headers["X-IS-VCF-SIZE"]);
            }
            else
            {
                vcfLength = allBytes.Length;
            }

            // The split point must lie within the body, for example 500 bytes of vCard in a
            // 3000-byte body. A negative or oversized value throws instead of being copied.
            if (vcfLength < 0 || vcfLength > allBytes.Length)
                throw new InvalidDataException("The VCF size does not match the response body.");

            var vcfContent = new byte[vcfLength];
            Array.Copy(allBytes, 0, vcfContent, 0, vcfLength);
            ResultVCard = VCard.VCard.ParseString(Encoding.UTF8.GetString(vcfContent));

            // Example: a 3000-byte body with X-IS-VCF-SIZE 500 gives a 500-byte vCard and a
            // 2500-byte ResultImage. A size equal to the body length gives an empty image.
            if(_crop != true)
                return;
            var imgLength = allBytes.Length - vcfLength;
            ResultImage = new byte[imgLength];
            Array.Copy(allBytes, vcfLength, ResultImage, 0, imgLength);
        }
    }
}
