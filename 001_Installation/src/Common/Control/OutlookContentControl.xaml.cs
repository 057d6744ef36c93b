/*
 * Serves as a window header bar that shows a title and a close button and forwards drag and close
 * requests to its host. The host assigns the DragMove and WindowClose delegates. Mouse-down on the
 * grid calls DragMove, and the button calls WindowClose. Either one does nothing while it is null.
 * On Loaded the control replaces Title with the localized product name and enables closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Installation.Common.Control
{
    /// <summary>
    /// OutlookContentControl.xaml 的交互逻辑
    /// </summary>
    public partial class OutlookContentControl : UserControl
    {
        public OutlookContentControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler( OutlookContentControl_Loaded );
        }

        void OutlookContentControl_Loaded( object sender, RoutedEventArgs e )
        {
            // Any Title assigned before Loaded is replaced here with the product name.
            Title = Installation.Common.Resources.Strings.CultureResFetcher.GetUiString("KEY_COMMON_PRODUCT_NAME" );
            IsCloseEnable = true;
        }
        /// <summary>
        /// Registered under the name "Title" to match the CLR property, so XAML bindings resolve.
        /// The default is null until Loaded.
        /// </summary>
        public static readonly DependencyProperty propertyTitleProperty =
            DependencyProperty.Register( "Title", typeof( string ), typeof( OutlookContentControl ), new PropertyMetadata( null ) );

        public string Title
        {
            get { return (string)GetValue( propertyTitleProperty ); }
            set { SetValue( propertyTitleProperty, value ); }
        }
        /// <summary>
        /// Stays false until Loaded sets it to true.
        /// </summary>
        public static readonly DependencyProperty IsCloseEnableProperty =
            DependencyProperty.Register( "IsCloseEnable", typeof( bool ), typeof( OutlookContentControl ), new PropertyMetadata( false ) );
        public bool IsCloseEnable
        {
            get { return (bool)GetValue( IsCloseEnableProperty ); }
            set { SetValue( IsCloseEnableProperty, value ); }
        }

        /// <summary>
        /// Plain delegate fields, not events. A second assignment replaces the first handler rather
        /// than adding to it.
        /// </summary>
        public System.Action DragMove;
        public System.Action WindowClose;
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Window.DragMove throws unless the left button is down, so the state is checked
            // before calling it.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (DragMove != null)
                    DragMove();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (WindowClose != null)
                WindowClose();
        }
    }
}
