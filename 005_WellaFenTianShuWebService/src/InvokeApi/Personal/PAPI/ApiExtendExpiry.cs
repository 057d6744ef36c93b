/*
 * Asks for an expiry extension by serial number, product and machine id, then reads how many
 * seconds were added from the X-IS-Expiry-Extended response header.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiExtendExpiry : ApiBase
    {
        private readonly string _machineId;

        private readonly string _product;

        private readonly string _sn;

        public long ExtendedTimeInSeconds { get; private set; }

        public ApiExtendExpiry(string sn, string product, string machineId)
        {
            _sn = sn;
            _product = product;
            _machineId = machineId;
        }

        #region Implementation of APIBase

        protected override string RequestUriString
        {
            get
            {
                // The host is fixed in the string rather than taken from ApiRootUrlProvider, so
                // this request does not follow the configured root URLs.
                var url = string.Format("https://auth.licensing.example/GenKey/ActivateBySerialNo?");
                url += string.Format("M={0}&P={1}&L=16&S={2}", _machineId, _product, _sn);
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // long.Parse throws if the header value is not a whole number, so
            // ExtendedTimeInSeconds is set only when the header parses.
            ExtendedTimeInSeconds = long.Parse(response.GetHeaderValue("X-IS-Expiry-Extended"));
        }

        #endregion
    }
}
