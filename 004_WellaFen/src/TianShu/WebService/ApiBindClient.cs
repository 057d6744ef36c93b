/*
 * Builds a bind_client request from a user ID, a property ID and a client ID. Each is validated as
 * S64T in that order, so the first bad value throws before the later ones are checked. An OK
 * response is accepted without reading headers or body.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{

    public class ApiBindClient : ApiBase
    {
        private readonly string _userId;
        private readonly string _propertyId;
        private readonly string _clinetId;

        public DateTime ExpireTime { get; private set; }

        public ApiBindClient(string userId, string propertyId, string clinetId)
        {
            ParamValidater.Validate(ParamType.S64T, userId);
            _userId = userId;

            ParamValidater.Validate(ParamType.S64T, propertyId);
            _propertyId = propertyId;

            ParamValidater.Validate(ParamType.S64T, clinetId);
            _clinetId = clinetId;
        }

        protected override string RequestUriString
        {
            get
            {
                // Values go in without escaping, in the order user_id, property_id, client_id.
                return PApi + "bind_client?" + string.Format("user_id={0}&property_id={1}&client_id={2}", _userId, _propertyId, _clinetId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {

        }
    }
}
