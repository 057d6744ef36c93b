/*
 * Verifies a serial number for a user and property and turns the server's expire_time into a local
 * expiry moment. The XML body must contain an SN child element with an expire_time attribute, or
 * the handler throws before changing ExpireTime.
 */
using System;
using System.Net;
using System.Xml.Linq;

namespace WellaFen.Tianshu.WebService
{
    public class ApiVerifySN : ApiBase
    {
        private readonly string _userId;
        private readonly string _propertyId;
        private readonly string _sn;

        public DateTime ExpireTime { get; private set; }

        public ApiVerifySN(string userId, string propertyId, string sn)
        {
            ParamValidater.Validate(ParamType.S64T, userId);
            _userId = userId;

            ParamValidater.Validate(ParamType.S64T, propertyId);
            _propertyId = propertyId;

            ParamValidater.Validate(ParamType.S64T, sn);
            _sn = sn;
        }

        protected override string RequestUriString
        {
            get
            {
                return PApi + "verify_sn?" + string.Format("sn={0}&user_id={1}&property_id={2}", _sn, _userId, _propertyId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            XElement xml = XElement.Parse(HttpBodyAnalyzer.GetTextData(response));
            if (xml.Element("SN") == null ||
                xml.Element("SN").Attribute("expire_time") == null)
            {
                throw new Exception("ApiVerifySN get wrong format xml");
            }
            // expire_time is read as a number of minutes from now, and five minutes are
            // subtracted: a value of 60 gives an ExpireTime 55 minutes after the response is
            // handled.
            int expireTime = int.Parse(xml.Element("SN").Attribute("expire_time").Value);
            ExpireTime = DateTime.Now.AddMinutes(expireTime - 5);

            Console.WriteLine("Verify Sn done!");
            Console.WriteLine("Expire Time : {0}", ExpireTime.ToString("yyyy-MM-dd"));
        }
    }
}
