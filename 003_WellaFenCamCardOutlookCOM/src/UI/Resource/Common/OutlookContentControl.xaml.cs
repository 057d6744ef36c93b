/*
 * A WPF content control that shows a title and a close button and hands window dragging and
 * closing to delegates that the host window assigns. Title and IsCloseEnable are dependency
 * properties, so they can be bound or styled from XAML. A left-button press on the grid calls
 * DragMove, and the button click calls WindowClose. If either delegate is unset, the gesture does
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace WellaFen.CamCard.Outlook.COM.UI.Resource.Common
{
    public partial class OutlookContentControl
    {
        /// <summary>
        /// 该函数用于移动界面
        /// </summary>
        public Action DragMove;

        /// <summary>
        /// 该函数用于关闭界面
        /// </summary>
        public Action WindowClose;

        /// <summary>
        /// Registered under the name "Title", so XAML bindings use Title even though the field is
        /// named propertyTitleProperty.
        /// </summary>
        public static readonly DependencyProperty propertyTitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(OutlookContentControl), new PropertyMetadata(default(string)));
        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(propertyTitleProperty); }
            set { SetValue(propertyTitleProperty, value); }
        }

        public static readonly DependencyProperty IsCloseEnableProperty =
            DependencyProperty.Register("IsCloseEnable", typeof(bool), typeof(OutlookContentControl), new PropertyMetadata(default(bool)));
        /// <summary>
        /// IsCloseEnable
        /// </summary>
        public bool IsCloseEnable
        {
            get { return (bool)GetValue(IsCloseEnableProperty); }
            set { SetValue(IsCloseEnableProperty, value); }
        }

        public OutlookContentControl()
        {
            InitializeComponent();
            Loaded += OutlookContentControl_Loaded;
        }

        private void OutlookContentControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded event, so a false set before loading, for example in XAML, is
            // overwritten with true.
            IsCloseEnable = true;
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only while the left button is still pressed; the inner null check repeats the
            // outer one.
            if (e.LeftButton == MouseButtonState.Pressed && DragMove != null)
                if (DragMove != null) DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (WindowClose != null) WindowClose();
        }
    }
}
