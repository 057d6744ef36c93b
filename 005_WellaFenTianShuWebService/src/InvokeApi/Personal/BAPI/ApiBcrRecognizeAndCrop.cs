/*
 * Extends the card-recognition request by pointing it at BCR_Crop, whose single response body
 * holds vCard text followed directly by image bytes. HandleOkResponse finds the end of the vCard
 * with SeekImageData and splits the body at that index into ResultVCardString and ResultImageData.
 * The constructor, the query string and the size parameter all come from ApiBcrRecognizeCard.
 */
using System.Linq;
using WellaFen.TianShu.WebService.InvokeApi.Utility;

namespace WellaFen.TianShu.WebService.InvokeApi.Personal.BAPI
{
	public class ApiBcrRecognizeAndCrop : ApiBcrRecognizeCard
	{
		public string ResultVCardString { get;private set; }
		public byte[] ResultImageData { get;private set; }

		public ApiBcrRecognizeAndCrop(string email, int languages, byte[] imgData, string pin = "", string password = "trial")
			: base(email, languages, imgData, pin, password)
		{
		}

		/// <summary>
		/// Only the base address changes here. RequestUriString in the base class still appends the
		/// same PIN, user, pass, lang and size parameters.
		/// </summary>
		protected override string BaseUri
		{
			get
			{
				return ApiRootUrlProvider.GetFirstRootUrl(ApiRootUrlMode.Personal, "bapi") + "BCR_Crop?";
			}
		}

		/// <summary>
		/// Returns the index just past the line feed that ends "END:VCARD\r\n", or -1 if that
		/// sequence is absent. A mismatched byte resets matching to the start without re-testing
		/// it as an 'E'.
		/// </summary>
		static int SeekImageData(byte[] content)
		{
			// state counts how many bytes of E, N, D, :, V, C, A, R, D, CR, LF have matched in a
			// row. Reaching 11 means the whole marker has been read.
			int state = 0;
			for (int i = 0; i < content.Length; i++)
			{
				byte b = content[i];
				switch (state) 
				{
					case 0:
						state = b == 'E' ? 1 : 0;
						break;
					case 1:
						state = b == 'N' ? 2 : 0;
						break;
					case 2:
						state = b == 'D' ? 3 : 0;
						break;
					case 3:
						state = b == ':' ? 4 : 0;
						break;
					case 4:
						state = b == 'V' ? 5 : 0;
						break;
					case 5:
						state = b == 'C' ? 6 : 0;
						break;
					case 6:
						state = b == 'A' ? 7 : 0;
						break;
					case 7:
						state = b == 'R' ? 8 : 0;
						break;
					case 8:
						state = b == 'D' ? 9 : 0;
						break;
					case 9:
						state = b == 13 ? 10 : 0;
						break;
					case 10:
						state = b == 10 ? 11 : 0;
						break;
				}
				if (state == 11)
				{
					return i + 1;
				}
			}
			return -1;
		}

		protected override void HandleOkResponse(System.Net.HttpWebResponse response)
		{
			byte[] content = response.GetContent();
			// Example: if the LF ending "END:VCARD\r\n" sits at index 120, imageStart is 121.
			// Bytes 0 to 120 become the vCard text, and the image data starts at byte 121.
			int imageStart = SeekImageData(content);
			ResultVCardString = System.Text.Encoding.UTF8.GetString(content, 0, imageStart);
			ResultImageData = content.Skip(imageStart).ToArray();

		}
	}
}
