/*
 * Sends a signature string as a UTF-8 body to the bapi RecogSignature endpoint and stores the
 * response text as ResultVCardString.
 */
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.BAPI
{
	public class ApiBcrRecogizeSignature : ApiBase
	{
		private readonly string _email;
		private readonly string _password;
		private readonly string _pin;

		public string ResultVCardString { get; private set; }

		public ApiBcrRecogizeSignature(string email, string signature, string pin = "", string password = "trial")
		{
			_email = email;
			// Null and empty signatures are rejected before encoding. The pin and password follow
			// the same rule as the other bapi requests: an empty value is stored as null, so an
			// empty password gives pass= with no value.
			if (string.IsNullOrEmpty(signature))
			{
				throw new System.ArgumentNullException("signature");
			}
			PostBytes = Encoding.UTF8.GetBytes(signature);
			if (!string.IsNullOrEmpty(pin))
			{
				_pin = pin;
			}
			if (!string.IsNullOrEmpty(password))
			{
				_password = password;
			}
		}

		protected override string RequestUriString
		{
			get
			{
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "bapi") + "RecogSignature?" +
				       string.Format("PIN={0}&user={1}&pass={2}", _pin ?? string.Empty, _email, _password);
			}
		}


		protected override void HandleOkResponse(System.Net.HttpWebResponse response)
		{
			ResultVCardString = response.GetString();
		}
	}
}
