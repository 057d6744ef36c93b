/*
 * Uploads a card through save_card under the DApi root, with vCard text as the POST body. The text
 * constructor parses the string and passes the result to the VCard constructor. That constructor
 * sets the X-IS-CLOUD-CHECK property to "2" on the card, adding it if absent. It then serializes
 * the card once into _vcfData, which Data returns as the body. The response body is ignored.
 */
using System;
using System.Linq;
using WellaFen.Tianshu.VCard;

namespace WellaFen.Tianshu.WebService
{
    /// <summary>
    ///     用于保存同步用名片信息的 API
    /// </summary>
    public class ApiSaveCard : ApiPostBase
    {
        #region Fields/Constants

        private readonly string _token;
        private readonly string _vcfData;

        #endregion

        #region Construct/Destruct

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token">从 GetCardToken 获得的用于名片同步操作的临时令牌</param>
        /// <param name="vCard"><see cref="VCard.VCard" /> 对象</param>
        public ApiSaveCard(string token, VCard.VCard vCard)
        {
            ParamValidater.Validate(ParamType.S64T, token);
            _token = token;

            // Write a special X-IS-CLOUD-CHECK = 2 into the VCard
            if (vCard == null)
            {
                throw new ArgumentNullException("vCard");
            }

            // The lookup matches the name exactly, case included. If several properties share the
            // name, only the first one is changed.
            var isCloudCheckProp = vCard.Properties.FirstOrDefault(prop => prop.Name == "X-IS-CLOUD-CHECK");
            if (isCloudCheckProp == null)
            {
                // This changes the caller's VCard object, so the caller sees the added or updated
                // property afterwards.
                vCard.Properties.Add(Property.FromData("X-IS-CLOUD-CHECK", "2"));
            }
            else
            {
                isCloudCheckProp.Value = "2";
            }

            // The text is captured here, so later changes to the VCard object do not affect what
            // is uploaded.
            _vcfData = vCard.SaveString();
        }

        /// <summary>
        ///     初始化类
        /// </summary>
        /// <param name="token"> 从 GetCardToken 获得的用于名片同步操作的临时令牌 </param>
        /// <param name="vCardText"> 保存了联系人信息的文本 </param>
        public ApiSaveCard(string token, string vCardText)
            : this(token, VCard.VCard.ParseString(vCardText))
        {
        }

        #endregion

        #region Methods/Interface

        protected override string RequestUriString
        {
            get { return ApiBase.DApi + "save_card?" + string.Format("token={0}", _token); }
        }

        /// <summary>
        /// Nothing is read from the response of a save.
        /// </summary>
        protected override void HandleOkResponse(System.Net.HttpWebResponse response)
        {
        }

        protected override object Data
        {
            get { return _vcfData; }
        }

        #endregion
    }
}
