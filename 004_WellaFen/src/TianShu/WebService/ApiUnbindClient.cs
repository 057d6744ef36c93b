/*
 * Sends an unbind_client request for a user, a property and a client, each validated as S64T in
 * the constructor before it is stored. The query lists user_id, property_id and client_id without
 * escaping, and an OK response is accepted with nothing read from it.
 */
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiUnbindClient : ApiBase
    {
        private readonly string _userId;
        private readonly string _propertyId;
        private readonly string _clinetId;

        public ApiUnbindClient(string userId, string propertyId, string clinetId)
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
                return PApi + "unbind_client?" + string.Format("user_id={0}&property_id={1}&client_id={2}", _userId, _propertyId, _clinetId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {

        }
    }
}
