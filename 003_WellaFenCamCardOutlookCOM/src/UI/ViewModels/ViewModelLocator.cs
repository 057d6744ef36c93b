using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using WellaFen.CamCard.Outlook.COM.UI.Windows;

namespace WellaFen.CamCard.Outlook.COM.UI.ViewModels
{
    /// <summary>
    /// One shared view model per window, made on first use. SyncViewModel subscribes to the
    /// static sync events for good; the add-in makes it when it connects.
    /// </summary>
    public class ViewModelLocator
    {
        private static readonly ViewModelLocator _default = new ViewModelLocator();

        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<LoginViewModel>();
            SimpleIoc.Default.Register<SyncViewModel>();
            SimpleIoc.Default.Register<AboutViewModel>();
        }

        public static ViewModelLocator Default { get { return _default; } }

        public LoginViewModel Login { get { return ServiceLocator.Current.GetInstance<LoginViewModel>(); } }

        public SyncViewModel Sync { get { return ServiceLocator.Current.GetInstance<SyncViewModel>(); } }

        public AboutViewModel About { get { return ServiceLocator.Current.GetInstance<AboutViewModel>(); } }
    }
}
