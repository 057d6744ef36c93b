/*
 * Starts a purchase for a property and returns the purchase page URL, plus whether a coupon took
 * effect, both read from response headers. RequestUriString always sends the property, user,
 * transaction and language. It adds coupon, quantity and the redirect flag only when they differ
 * from empty, 1 and false.
 */
using System;
using System.Net;
using WellaFen.Tianshu.Data;

namespace WellaFen.Tianshu.WebService
{
    public class ApiPurchaseProperty : ApiBase
    {
        private readonly string _propertyId;
        private readonly string _userId;
        private readonly string _transId;
        private readonly string _language;
        private readonly string _coupon;
        private readonly uint _quantity;
        private readonly bool _isRedirecting;

        public Uri PurchaseUrl { get; private set; }
        public bool IsCouponApplied { get; private set; }

        protected override string RequestUriString
        {
            get
            {
                var uriString = PApi + "purchase_property?" +
                    string.Format("property_id={0}&user_id={1}&trans_id={2}&language={3}",
                    _propertyId, _userId, _transId, _language);
                if (!string.IsNullOrEmpty(_coupon))
                {
                    uriString += string.Format("&coupon={0}", _coupon);
                }
                // A quantity of 1 is left out; any other value, such as 3, adds &quantity=3.
                if (_quantity != 1)
                {
                    uriString += string.Format("&quantity={0}", _quantity);
                }
                if (_isRedirecting)
                {
                    uriString += "&redir=1";
                }
                return uriString;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // new Uri throws if the header value is null or not a valid absolute URI, so the
            // handler fails before the coupon status is read.
            PurchaseUrl = new Uri(
                HttpHeaderAnalyzer.GetValue(HttpHeader.PurchaseUrl, response));
            // Only a CouponStatus header of exactly 0 counts as applied; any other value, or none,
            // gives false.
            IsCouponApplied =
                HttpHeaderAnalyzer.GetValue(HttpHeader.CouponStatus, response) == "0";

            Console.WriteLine("Purchase Product done!");
            Console.WriteLine("Purchase URL : {0}", PurchaseUrl);
            Console.WriteLine("Is Coupon Applied : {0}", IsCouponApplied);
        }
    }
}
