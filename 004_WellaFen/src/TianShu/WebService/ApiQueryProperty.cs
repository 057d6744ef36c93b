/*
 * Queries a user's property by user ID and property ID, both checked as S64T, and keeps the raw
 * text body in PropertyString without parsing it. The handler then writes a completion message and
 * the string to the console.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    public class ApiQueryProperty : ApiBase
    {
        private readonly string _propertyId;
        private readonly string _userId;

        public string PropertyString { get; private set; }

        public ApiQueryProperty(string userId, string propertyId)
        {
            ParamValidater.Validate(ParamType.S64T, userId);
            _userId = userId;

            ParamValidater.Validate(ParamType.S64T, propertyId);
            _propertyId = propertyId;

        }

        protected override string RequestUriString
        {
            get
            {
                return PApi + "query_property?" + string.Format("user_id={0}&property_id={1}", _userId, _propertyId);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            PropertyString = HttpBodyAnalyzer.GetTextData(response);

            Console.WriteLine("Query Property done!");
            Console.WriteLine("Property String : {0}", PropertyString);
        }
    }
}
