using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.Controls
{
    /// <summary>
    /// A TextBox that shows its Watermark while its text is empty (template in
    /// Themes/Generic.xaml).
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = Core.Watermark.WatermarkProperty.AddOwner(typeof(WatermarkTextBox));

        static WatermarkTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkTextBox), new FrameworkPropertyMetadata(typeof(WatermarkTextBox)));
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
    }
}
