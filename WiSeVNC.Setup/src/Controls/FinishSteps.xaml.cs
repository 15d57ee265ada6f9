using System.Windows.Controls;

namespace WiSeVNC.Setup.Controls
{
    /// <summary>
    /// The finish page's choices: start the program now, and reboot now where the install needs it.
    /// </summary>
    public partial class FinishSteps : UserControl
    {
        public FinishSteps()
        {
            InitializeComponent();
        }

        public bool IsRebootNow
        {
            get { return rebootNow.IsChecked == true; }
        }

        public bool IsStartNow
        {
            get { return startNow.IsChecked == true; }
        }
    }
}
