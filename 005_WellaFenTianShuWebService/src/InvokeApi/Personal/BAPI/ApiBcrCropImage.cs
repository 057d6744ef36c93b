/*
 * Posts image bytes to the bapi CropImage endpoint, with user, password, PIN and cropping mode in
 * the query string, and keeps the raw response body as ResultImageData.
 */
using System;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.BAPI
{
	public class ApiBcrCropImage : ApiBase
	{
		private readonly string _email;
		private readonly string _password;
		private readonly CroppingMode _mode;
		private readonly string _pin;

		public byte[] ResultImageData { get; private set; }

		public ApiBcrCropImage(string email, CroppingMode mode, byte[] imgData, string pin = "", string password = "trial")
		{
			_email = email;
			_mode = mode;
			if (imgData == null || imgData.Length == 0)
			{
				throw new ArgumentNullException("imgData");
			}
			PostBytes = imgData;
			// An empty pin leaves _pin null, and the URL getter turns that into an empty PIN
			// value. An empty password likewise leaves _password null, which string.Format renders
			// as nothing, so pass= is sent with no value instead of "trial".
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
				// The CroppingMode value is written in its ToString form, which is normally the
				// member name rather than a number.
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "bapi") + "CropImage?" + string.Format("PIN={0}&user={1}&pass={2}&mode={3}", _pin ?? string.Empty, _email, _password, _mode);
			}
		}

		protected override void HandleOkResponse(System.Net.HttpWebResponse response)
		{
			ResultImageData = response.GetContent();
		}
	}
}
