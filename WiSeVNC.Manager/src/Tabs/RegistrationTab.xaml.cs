namespace WiSeVNC.Manager.Tabs
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for RegistrationTab.xaml
    /// </summary>
    internal partial class RegistrationTab
    {

        /// <summary>
        /// Loads the XAML layout; named elements stay null until this call runs.
        /// </summary>
        public RegistrationTab()
        {
            this.InitializeComponent();
        }

        // Insert code required on object creation below this point.
    }
}
