using System.Drawing;
namespace WellaFen.CamCard.Outlook.COM.Properties
{
    /// <summary>
    /// The ribbon icons. Each .ico under src/Resources is embedded as it is, under the name
    /// "WellaFen.CamCard.Outlook.COM.Resources.&lt;file&gt;", and read anew on every call.
    /// </summary>
    /// <remarks>
    /// Not a resx: a compiled resx holding icons names System.Resources.Extensions 4.0.0.0, which an
    /// add-in loaded by Outlook cannot redirect to the shipped version.
    /// </remarks>
    internal static class Resources
    {
        internal static Icon CamCardIcon
        {
            get { return GetIcon("CamCard.ico"); }
        }

        internal static Icon ImportIcon
        {
            get { return GetIcon("Import.ico"); }
        }

        internal static Icon HelpIcon
        {
            get { return GetIcon("Help.ico"); }
        }

        internal static Icon AboutIcon
        {
            get { return GetIcon("About.ico"); }
        }

        private static Icon GetIcon(string fileName)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("WellaFen.CamCard.Outlook.COM.Resources." + fileName))
            {
                return new Icon(stream);
            }
        }
    }
}
