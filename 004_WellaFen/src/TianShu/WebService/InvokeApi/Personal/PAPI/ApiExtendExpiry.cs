/*
 * Sends a serial number, a product and a machine id to a fixed address rather than to a root from
 * ApiRootUrlProvider. It reads back, from the X-IS-Expiry-Extended header, how many seconds the
 * expiry was extended by.
 */
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiExtendExpiry : ApiBase
    {
        public ApiExtendExpiry(string sn, string product, string machineId)
        {
            _sn = sn;
            _product = product;
            _machineId = machineId;
        }

        private readonly string _machineId;
        private readonly string _product;
        private readonly string _sn;
        public long ExtendedTimeInSeconds { get; private set; }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // The query keys are single letters: M carries the machine id, P the product and S
                // the serial number. L is a fixed value.
                return
                    string.Format(
                        "https://auth.service.example/GenKey/ActivateBySerialNo?M={0}&P={1}&L=16&S={2}",
                        _machineId, _product, _sn);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // long.Parse throws if the header value is not a whole number, so a reply without a
            // usable value fails here.
            ExtendedTimeInSeconds = long.Parse(response.GetHeaderValue("X-IS-Expiry-Extended"));
        }

        #endregion
    }
}
