using System.Windows.Controls;

namespace DaldaLia.Controls
{
    /// <summary>
    /// The product's push button (Click, Content); it keeps the look of a WPF Button.
    /// </summary>
    public class Office2010Button : Button
    {
    }
}
