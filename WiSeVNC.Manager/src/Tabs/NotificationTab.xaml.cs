namespace WiSeVNC.Manager.Tabs
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for NotificationTab.xaml
    /// </summary>
    internal partial class NotificationTab
    {

        /// <summary>
        /// Loads the XAML; named elements stay null until this runs here.
        /// </summary>
        public NotificationTab()
        {
            this.InitializeComponent();
        }

        // Insert code required on object creation below this point.
    }
}
