/*
 * Verifies a serial number against the "papi" root through verify_sn and turns the XML reply into
 * a local ExpireTime. HandleOkResponse scans for the first SN element that carries a non-blank
 * expire_time attribute, reads it as minutes, and throws if none is found.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiVerifySn : ApiBase
    {
        public ApiVerifySn(string userId, string propertyId, string sn)
        {
            _userId = userId;
            _propertyId = propertyId;
            _sn = sn;
        }

        private readonly string _userId;
        private readonly string _propertyId;
        private readonly string _sn;
        public DateTime ExpireTime { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                return string.Format("{0}verify_sn?sn={1}&user_id={2}&property_id={3}",
                    ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                    _sn, _userId, _propertyId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            int expireMinte = 0;
            using (var reader = XmlReader.Create(response.GetResponseStream()))
            {
                while (reader.Read())
                {
                    // The name match is exact and case-sensitive.
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "SN")
                    {
                        // SN elements without the attribute, or with a blank one, are skipped and
                        // the scan goes on.
                        var expireTime = reader.GetAttribute("expire_time");
                        if(!string.IsNullOrWhiteSpace(expireTime))
                        {
                            expireMinte = int.Parse(expireTime);
                            // Five minutes are taken off the reported value: an expire_time of
                            // "60" gives an ExpireTime 55 minutes after the current local time.
                            // int.Parse throws on a non-numeric value.
                            ExpireTime = DateTime.Now.AddMinutes(expireMinte - 5);
                            return;
                        }
                    }
                   
                }
            }
            // Reached only when the document ends with no usable SN element.
            throw new Exception("ApiVerifySN get wrong format xml");
        }

        #endregion
    }
}
