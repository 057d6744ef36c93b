/*
 * Builds a purchase_property request on the "papi" root. The constructor rejects a zero quantity
 * and drops an empty coupon. RequestUriString adds the coupon, quantity and redir keys only when
 * they depart from their defaults. The reply's X-IS-Purchase-URL and X-IS-Coupon-Status headers
 * fill PurchaseUrl and IsCouponApplied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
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

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiPurchaseProperty" /> class.
        /// </summary>
        /// <param name="propertyId">The property id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="tansactionId">The transaction id.</param>
        /// <param name="language">The language.</param>
        /// <param name="coupon">The coupon.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="isRedirecting">Whether to redirect.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">quantity;Quantity cannot be zero.</exception>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.ArgumentOutOfRangeException.#ctor(System.String,System.String)", Justification = "Service interface, no need to display error message as string resource.")]
        public ApiPurchaseProperty(string propertyId, string userId, string tansactionId, string language, string coupon = "", uint quantity = 1, bool isRedirecting = false)
        {

            _propertyId = propertyId;
            _userId = userId;
            _transId = tansactionId;
            _language = language;

            // An empty coupon leaves _coupon null, and the URL builder then sends no coupon key.
            if (!string.IsNullOrEmpty(coupon))
            {
                _coupon = coupon;
            }

            // This check runs after the ids are stored, but a thrown constructor hands no instance
            // back.
            if (quantity == 0)
            {
                throw new ArgumentOutOfRangeException("quantity", "Quantity cannot be zero.");
            }
            _quantity = quantity;
            _isRedirecting = isRedirecting;
        }

        #region ApiBase

        protected override string RequestUriString
        {
            get
            {
                // Example: coupon "B2", quantity 2 and no redirect append &coupon=B2&quantity=2.
                // With a coupon of "", quantity 1 and false, nothing is appended after language.
                var result = string.Format("{0}purchase_property?property_id={1}&user_id={2}&trans_id={3}&language={4}",
                                            ApiBase.ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "papi"),
                                            _propertyId, _userId, _transId, _language);
                if (!string.IsNullOrEmpty(_coupon))
                {
                    result += string.Format("&coupon={0}", _coupon);
                }
                // Quantity 1 is the default and is never sent.
                if (_quantity != 1)
                {
                    result += string.Format("&quantity={0}", _quantity);
                }
                if (_isRedirecting)
                {
                    result += "&redir=1";
                }

                return result;
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            // new Uri throws UriFormatException unless the header holds an absolute URI.
            PurchaseUrl = new Uri(response.GetHeaderValue("X-IS-Purchase-URL"));
            // The coupon counts as applied only when the status is exactly "0". Any other value,
            // empty included, gives false.
            IsCouponApplied = response.GetHeaderValue("X-IS-Coupon-Status") == "0" ? true : false;
        }

        #endregion
    }
}
