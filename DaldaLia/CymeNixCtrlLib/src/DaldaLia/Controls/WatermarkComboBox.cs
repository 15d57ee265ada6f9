using System.Windows.Controls;

namespace DaldaLia.Controls
{
    /// <summary>
    /// The product's drop-down; it keeps the look of a WPF ComboBox.
    /// </summary>
    public class WatermarkComboBox : ComboBox
    {
    }
}
