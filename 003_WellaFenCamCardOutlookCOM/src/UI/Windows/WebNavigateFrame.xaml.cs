using System;
using System.Windows;
using WellaFen.CamCard.Outlook.COM.UI.Resource.CultureRelated;

namespace WellaFen.CamCard.Outlook.COM.UI.Windows
{
    /// <summary>
    /// The built-in browser window: shows a web page when no browser could be started.
    /// </summary>
    public partial class WebNavigateFrame : Window
    {
        private readonly string _url;

        public WebNavigateFrame(string url)
        {
            InitializeComponent();
            _url = url;
            Title = CultureRes.ProductTitle;
        }

        private void WebNavigateFrame_OnLoaded(object sender, RoutedEventArgs e)
        {
            xBrowser.Navigate(new Uri(_url));
        }
    }
}
