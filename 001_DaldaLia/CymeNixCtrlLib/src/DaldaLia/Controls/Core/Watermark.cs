using System.Windows;

namespace DaldaLia.Controls.Core
{
    /// <summary>
    /// The watermark text, owned once here and shared by the watermark controls: the hint shown
    /// while the control holds no value.
    /// </summary>
    public static class Watermark
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.RegisterAttached("Watermark", typeof(string), typeof(Watermark), new FrameworkPropertyMetadata(null));
    }
}
