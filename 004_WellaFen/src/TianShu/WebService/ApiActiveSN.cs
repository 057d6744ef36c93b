/*
 * Sends an activate_sn request built from a serial number, a user ID and a property ID, each
 * checked by ParamValidater as S64T before it is stored. The base class issues the call from
 * RequestUriString, and an OK response is accepted without reading anything from it.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{

    public class ApiActiveSN : ApiBase
    {
        private readonly string _userId;
        private readonly string _sn;
        private readonly string _propId;

        public DateTime ExpireTime { get; private set; }

        public ApiActiveSN(string sn, string userId, string propertyId)
        {
            ParamValidater.Validate(ParamType.S64T, userId);
            _userId = userId;

            ParamValidater.Validate(ParamType.S64T, sn);
            _sn = sn;

            ParamValidater.Validate(ParamType.S64T, propertyId);
            _propId = propertyId;
        }

        protected override string RequestUriString
        {
            get
            {
                // Values go in without escaping, in the order sn, user_id, property_id.
                return PApi + "activate_sn?" + string.Format("sn={0}&user_id={1}&property_id={2}", _sn, _userId, _propId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {

        }
    }
}
