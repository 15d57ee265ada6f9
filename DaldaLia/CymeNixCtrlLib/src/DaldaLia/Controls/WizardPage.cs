using System.Windows.Controls;

namespace DaldaLia.Controls
{
    /// <summary>
    /// One page of a setup wizard: its content is the page's XAML, its DataContext the wizard's
    /// context.
    /// </summary>
    public class WizardPage : UserControl
    {
    }
}
