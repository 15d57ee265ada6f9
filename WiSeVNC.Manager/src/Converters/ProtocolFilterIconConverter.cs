/*
 * Picks an event-viewer icon for a protocol filter string: the audit image for an empty string,
 * the information image for any other text, and null when the value is not a string. ConvertBack
 * throws, so only one-way bindings can use it.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace WiSeVNC.Manager.Converters
{
    internal sealed class ProtocolFilterIconConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string filter = value as string;
            if (filter != null)
            {
                if (String.IsNullOrEmpty(filter))
                    return new BitmapImage(new Uri(@"Windows/Resources/ImageEventViewerAudit.png", UriKind.Relative));
                else
                    return new BitmapImage(new Uri(@"Windows/Resources/ImageEventViewerInformation.png", UriKind.Relative));
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
