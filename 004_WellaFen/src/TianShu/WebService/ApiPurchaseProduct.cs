/*
 * Requests a purchase page address with purchase_product under the PApi root. RequestUriString
 * always sends product, user, transaction and language. It adds the coupon, quantity and redirect
 * flags only when they differ from their defaults. HandleOkResponse reads the page URL and the
 * coupon status from response headers and writes both to the console.
 */
using System;
using System.Net;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于请求购买的产品的访问 URL
    /// </summary>
    public class ApiPurchaseProduct : ApiBase
    {
        #region Fields/Constants

        private readonly string _productId;
        private readonly string _userId;
        private readonly string _transId;
        private readonly string _language;
        private readonly string _coupon;
        private readonly uint _quantity;
        private readonly bool _isRedirecting;

        #endregion

        #region Properties/Indexers/Events

        /// <summary>
        ///     指向购买页面的 URL
        /// </summary>
        public Uri PurchaseUrl { get; private set; }

        /// <summary>
        ///     优惠码是否成功应用
        /// </summary>
        public bool IsCouponApplied { get; private set; }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get
            {
                var url = ApiBase.PApi + "purchase_product?" +
                          string.Format("product_id={0}&user_id={1}&trans_id={2}&language={3}",
                                        _productId, _userId, _transId, _language);

                // A null or empty coupon is left out of the query entirely.
                if (!string.IsNullOrEmpty(_coupon)) {
                    url += string.Format("&coupon={0}", _coupon);
                }

                // A quantity of 1 is omitted. For example, 3 adds &quantity=3, while 1 adds
                // nothing.
                if (_quantity != 1u) {
                    url += string.Format("&quantity={0}", _quantity);
                }

                if (_isRedirecting) {
                    url += "&redir=1";
                }

                return url;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // new Uri throws UriFormatException if the header is absent, because GetValue returns
            // an empty string for a missing header.
            PurchaseUrl = new Uri(HttpHeaderAnalyzer.GetValue(HttpHeader.PurchaseUrl, response));
            // Only the exact header value "0" counts as applied. A missing header gives an empty
            // string, so the result is false.
            IsCouponApplied = HttpHeaderAnalyzer.GetValue(HttpHeader.CouponStatus, response) == "0";
            Console.WriteLine("Purchase Product done!");
            Console.WriteLine("Purchase URL : {0}", PurchaseUrl);
            Console.WriteLine("Is Coupon Applied : {0}", IsCouponApplied);
        }

        #endregion
    }
}
