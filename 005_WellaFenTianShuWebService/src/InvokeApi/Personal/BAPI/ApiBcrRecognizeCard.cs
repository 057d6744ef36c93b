/*
 * Posts a card image to the bapi BCR_VCF2 endpoint, with credentials, a language number and the
 * image size in the query string, and stores the response text as ResultVCardString. BaseUri is
 * virtual, so a subclass can change the endpoint while keeping this query string and constructor
 * validation.
 */
using System.Text;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.BAPI
{
	public class ApiBcrRecognizeCard : ApiBase
	{
		private readonly string _email;
		private readonly string _password;
		private readonly int _langs;
		private readonly string _pin;

		public string ResultVCardString { get; protected set; }

		public ApiBcrRecognizeCard(string email, int languages, byte[] imgData, string pin = "", string password = "trial")
		{
			_email = email;
			_langs = languages;
			if (imgData == null || imgData.Length == 0)
			{
				throw new System.ArgumentNullException("imgData");
			}
			PostBytes = imgData;
			if (!string.IsNullOrEmpty(pin))
			{
				_pin = pin;
			}
			if (!string.IsNullOrEmpty(password))
			{
				_password = password;
			}
		}

		protected virtual string BaseUri
		{
			get
			{
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "bapi") + "BCR_VCF2?";
			}
		}

		protected override string RequestUriString
		{
			get
			{
				// size is the posted byte count, so a 50000-byte image gives size=50000. An empty
				// pin gives PIN= and a password stored as null gives pass= with no value.
				return BaseUri + string.Format("PIN={0}&user={1}&pass={2}&lang={3}&size={4}", _pin ?? string.Empty, _email, _password, _langs, PostBytes.Length);
			}
		}

		protected override void HandleOkResponse(System.Net.HttpWebResponse response)
		{
			ResultVCardString = response.GetString();
		}
	}
}
