/*
 * Verifies a serial number for a user and property, and turns the returned expiry into a local
 * time. The response body is scanned as XML for the first SN element that carries a non-blank
 * expire_time attribute.
 */
using System;
using System.Net;
using System.Xml;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    /// <summary>
    /// A wrapper for the API of Personal-VerifySN
    /// </summary>
    public class ApiVerifySn : ApiBase
    {
        private readonly string _userId;

        private readonly string _propertyId;

        private readonly string _sn;

        /// <summary>
        /// Local clock time, set five minutes earlier than the expiry the server reports.
        /// </summary>
        public DateTime ExpireTime { get; private set; }

        public ApiVerifySn(string userId, string propertyId, string sn)
        {
            _userId = userId;
            _propertyId = propertyId;
            _sn = sn;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}verify_sn?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                url += string.Format("sn={0}&user_id={1}&property_id={2}", _sn, _userId, _propertyId);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
            {
                // Elements are read in document order; an SN element with a blank or missing
                // expire_time is skipped and scanning continues.
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "SN")
                        {
                            var expireTime = xmlReader.GetAttribute("expire_time");
                            if (!string.IsNullOrWhiteSpace(expireTime))
                            {
                                // expire_time is taken as minutes from now, and int.Parse throws
                                // if it is not an integer; "60", for example, gives DateTime.Now
                                // plus 55 minutes.
                                int minutes = int.Parse(expireTime);
                                ExpireTime = DateTime.Now.AddMinutes(minutes - 5);
                                return;
                            }
                        }
                    }
                }
            }
            // Reached only when the stream ends without a usable SN element, after the using block
            // has disposed the reader.
            throw new Exception("ApiVerifySN get wrong format xml");
        }

        #endregion
    }
}
