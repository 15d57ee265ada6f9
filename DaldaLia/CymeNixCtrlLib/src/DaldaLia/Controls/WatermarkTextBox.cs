using System.Windows.Controls;

namespace DaldaLia.Controls
{
    /// <summary>
    /// The product's text box; it keeps the look of a WPF TextBox.
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
    }
}
