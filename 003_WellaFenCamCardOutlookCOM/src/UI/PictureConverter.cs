using System.Drawing;
using System.Windows.Forms;

namespace WellaFen.CamCard.Outlook.COM.UI
{
    /// <summary>
    /// Turns icons into Office pictures: AxHost holds the conversion of an image to an OLE picture.
    /// </summary>
    internal class PictureConverter : AxHost
    {
        private PictureConverter()
            : base(string.Empty)
        {
        }

        public static stdole.IPictureDisp IconToPictureDisp(Icon icon)
        {
            return (stdole.IPictureDisp)GetIPictureDispFromPicture(icon.ToBitmap());
        }
    }
}
