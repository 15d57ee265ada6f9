using System.Windows.Controls.Primitives;

namespace DaldaLia.Controls
{
    /// <summary>
    /// An on/off switch (IsChecked); it keeps the look of a WPF ToggleButton.
    /// </summary>
    public class iOS5ToggleSwitch : ToggleButton
    {
    }
}
