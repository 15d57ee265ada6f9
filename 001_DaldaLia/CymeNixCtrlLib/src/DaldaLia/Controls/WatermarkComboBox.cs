using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.Controls
{
    /// <summary>
    /// A ComboBox that shows its Watermark while nothing is selected (template in
    /// Themes/Generic.xaml).
    /// </summary>
    public class WatermarkComboBox : ComboBox
    {
        public static readonly DependencyProperty WatermarkProperty = Core.Watermark.WatermarkProperty.AddOwner(typeof(WatermarkComboBox));

        static WatermarkComboBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WatermarkComboBox), new FrameworkPropertyMetadata(typeof(WatermarkComboBox)));
        }

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
    }
}
