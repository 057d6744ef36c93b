/*
 * Starts the purchase of a product for a user and transaction. The constructor validates and
 * stores the order details, and RequestUriString turns them into a purchase_product query on the
 * personal "papi" root. HandleOkResponse then reads the purchase address and the coupon outcome
 * from response headers. Optional parameters are left out of the URL while they hold their
 * defaults.
 */
using System;
using System.Net;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.PAPI
{
    public class ApiPurchaseProduct : ApiBase
    {
        private readonly string _productId;

        private readonly string _userId;

        private readonly string _transId;

        private readonly string _language;

        private readonly string _coupon;

        private readonly uint _quantity;

        private readonly bool _isRedirecting;

        public Uri PurchaseUrl { get; private set; }

        public bool IsCouponApplied { get; private set; }

        public ApiPurchaseProduct(string productId, string userId, string tansactionId,
            string language, string coupon = "", uint quantity = 1, bool isRedirecting = false)
        {
            _productId = productId;
            _userId = userId;
            _transId = tansactionId;
            _language = language;

            // A null or empty coupon leaves _coupon null, and that keeps the coupon parameter out
            // of the URL.
            if (!string.IsNullOrEmpty(coupon))
            {
                _coupon = coupon;
            }

            // Zero is rejected after the ids and language are stored but before _quantity is
            // assigned, so a failed construction yields no object.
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
                string url = string.Format("{0}purchase_product?",
                    ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"));
                url += string.Format("product_id={0}&user_id={1}&trans_id={2}&language={3}",
                    _productId, _userId, _transId, _language);
                if (!string.IsNullOrEmpty(_coupon))
                {
                    url += string.Format("&coupon={0}", _coupon);
                }
                // Quantity 1 is the default and is not sent; a quantity of 3, for example, appends
                // "&quantity=3".
                if (_quantity != 1)
                {
                    url += string.Format("&quantity={0}", _quantity);
                }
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
            // IsCouponApplied is true only when the X-IS-Coupon-Status value is exactly "0"; any
            // other value gives false.
            IsCouponApplied = response.GetHeaderValue("X-IS-Coupon-Status") == "0";
        }

        #endregion
    }
}
