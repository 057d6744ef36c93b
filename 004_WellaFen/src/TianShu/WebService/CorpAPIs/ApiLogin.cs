/*
 * Logs a corp administrator in and deserializes the JSON reply into a CorpAdministratorInfo. The
 * constructor validates the user name as S64E, the client as S64U, the client id as S64T and the
 * client app as S64U, and turns the LoginType into its description text. The password is not sent
 * as given. Instead, the address carries the encrypted password joined to the uid with an
 * underscore and passed through ToShortMd5.
 */
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using WellaFen.Tianshu.Data.Corp;

namespace WellaFen.Tianshu.WebService.CorpAPIs
{
    /// <summary>
    /// Api 企客通 - “login”
    /// </summary>
    public class ApiLogin : ApiBase
    {
        private readonly string _username;
        private readonly string _uid;
        private readonly string _type;
        private readonly string _password;
        private readonly string _client;
        private readonly string _clientId;
        private readonly string _clientApp;

        public CorpAdministratorInfo UserInfo { get; private set; }

        public ApiLogin(string username, string uid, LoginType type, string password, string client, string clientId, string clientApp)
        {
            ParamValidater.Validate(ParamType.S64E, username);
            _username = username;

            _uid = uid;

            // The type parameter is sent as the enum's description string, not as its numeric
            // value.
            _type = type.ToDescription(); 

            // The password and uid are stored unchecked and are used only when the address is
            // built.
            _password = password; 

            ParamValidater.Validate(ParamType.S64U, client);
            _client = client;

            ParamValidater.Validate(ParamType.S64T, clientId);
            _clientId = clientId; 

            ParamValidater.Validate(ParamType.S64U, clientApp);
            _clientApp = clientApp; 
        }

        protected override string RequestUriString
        {
            get
            {
                // Because the uid is part of the hashed text, the same password gives a different
                // password value for each uid.
                return CorpApi + "login?" + string.Format("user={0}&type={1}&password={2}&client={3}&client_id={4}&client_app={5}", _username, _type, (_password.Encrypt() + "_" + _uid).ToShortMd5(), _client, _clientId, _clientApp);
            }
        }

        protected override void HandleOkResponse(HttpWebResponse response)
        {
            var resultString = string.Empty;
            using (var responseStream = response.GetResponseStream())
            {
                resultString = new StreamReader(responseStream).ReadToEnd();
            }

            // The text is re-encoded as UTF-8 into a MemoryStream so DataContractJsonSerializer
            // can read it.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(resultString)))
            {
                var jsonSerializer = new DataContractJsonSerializer(typeof(CorpAdministratorInfo));
                UserInfo = jsonSerializer.ReadObject(ms) as CorpAdministratorInfo;
            }
        }
    }
}
