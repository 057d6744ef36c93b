/*
 * Starts the purchase of a property for a user and transaction, in the same way as
 * ApiPurchaseProduct but against purchase_property with a property_id parameter. The constructor
 * checks and stores the order, and RequestUriString adds coupon, quantity and redirect only when
 * they differ from their defaults. HandleOkResponse reads the purchase address and the coupon
 * result from headers.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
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

        public ApiPurchaseProperty(string propertyId, string userId, string tansactionId,
            string language, string coupon = "", uint quantity = 1, bool isRedirecting = false)
        {
            _propertyId = propertyId;
            _userId = userId;
            _transId = tansactionId;
            _language = language;

            // Null or empty coupons leave _coupon null, so no coupon parameter is sent.
            if (!string.IsNullOrEmpty(coupon))
            {
                _coupon = coupon;
            }

            // Zero throws before _quantity and _isRedirecting are assigned.
            if (quantity == 0)
            {
                throw new ArgumentOutOfRangeException("quantity", "Quantity cannot be zero.");
            }

            _quantity = quantity;
            _isRedirecting = isRedirecting;
        }

        #region Implementation of ApiBase

        protected override string RequestUriString
        {
            get
            {
                string url = string.Format("{0}purchase_property?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                url += string.Format("property_id={0}&user_id={1}&trans_id={2}&language={3}",
                    _propertyId, _userId, _transId, _language);
                if (!string.IsNullOrEmpty(_coupon))
                {
                    url += string.Format("&coupon={0}", _coupon);
                }
                // The default of 1 is omitted; a quantity of 5 adds "&quantity=5".
                if (_quantity != 1)
                {
                    url += string.Format("&quantity={0}", _quantity);
                }
                // Redirecting is sent as the flag "redir=1" and is absent otherwise.
                if (_isRedirecting)
                {
                    url += "&redir=1";
                }
                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            PurchaseUrl = new Uri(response.GetHeaderValue("X-IS-Purchase-URL"));
            // Only a status of "0" counts as the coupon being applied; every other value sets
            // IsCouponApplied to false.
            IsCouponApplied = response.GetHeaderValue("X-IS-Coupon-Status") == "0";
        }

        #endregion
    }
}
