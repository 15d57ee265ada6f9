using System.Windows;

namespace DaldaLia.SupportTool.Views
{
    /// <summary>
    /// The main window; its DataContext is the WorkspaceViewModel that App sets.
    /// </summary>
    public partial class WorkspaceWindow : Window
    {
        public WorkspaceWindow()
        {
            InitializeComponent();
        }
    }
}
