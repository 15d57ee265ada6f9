using System.Windows;

namespace DaldaLia.Controls
{
    /// <summary>
    /// The product's message dialog: text, caption, buttons, icon and the default answer.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(text, caption, button, image, defaultResult);
        }
    }
}
