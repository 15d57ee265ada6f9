/*
 * Turns view-model values into what WPF bindings display. An integer event icon index, or a
 * RegistryKeyType, becomes a 32x32 image loaded from the assembly's embedded resources, and three
 * busy flags become a Visibility. Each time the icon converters return an image, they build a new
 * BitmapImage from a pack URI, so nothing is cached between bindings. All three convert one way
 * only: ConvertBack throws, so bindings that use them must not write back to the source.
 */
using System;

using System.Windows.Data;
using System.Windows.Media;

using DaldaLia.SupportTool.Tests;
using System.Windows.Controls;
using DaldaLia.SupportTool.Helpers;
using System.Windows;
using System.Globalization;

using System.Windows.Media.Imaging;


namespace DaldaLia.SupportTool.Converters {
    /// <summary>
    /// Maps the ImageIndex values set by EventLogItem to images. 0 and 2 both give the error icon,
    /// 1 gives the EventLogKeyFail image, 3 the warning icon and 4 the information icon.
    /// </summary>
    internal sealed class EventLogIconConverter : IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // Only a boxed int bound to an ImageSource target is mapped. Any other value or target
            // type, and any int outside 0 to 4 (a record Level of 5, for example), falls through
            // to null and shows no image.
            if (((value is int) && (targetType == typeof(ImageSource))))
            {
                switch (((int)(value)))
                {
                    case 0:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Events/EventLogError32.jpg", UriKind.Relative));
                    case 1:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Events/EventLogKeyFail.jpg", UriKind.Relative));
                    case 2:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Events/EventLogError32.jpg", UriKind.Relative));
                    case 3:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Events/EventLogWarn32.jpg", UriKind.Relative));
                    case 4:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Events/EventLogInfo32.jpg", UriKind.Relative));
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { throw new NotImplementedException(); }

        #endregion
    }

    internal sealed class RegistryKeyIconConverter : IValueConverter {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if ((targetType == typeof(ImageSource)))
            {
                // The value must be a boxed RegistryKeyType; the unboxing cast throws for anything
                // else, null included.
                switch (((RegistryKeyType)(value)))
                {
                    case RegistryKeyType.Root:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RootKey.jpg", UriKind.Relative));
                    case RegistryKeyType.Folder:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RegFolder.jpg", UriKind.Relative));
                    case RegistryKeyType.String:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RegStr.jpg", UriKind.Relative));
                    case RegistryKeyType.Dword:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RegDWord.jpg", UriKind.Relative));
                    case RegistryKeyType.Binary:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RegBin.jpg", UriKind.Relative));
                    case RegistryKeyType.Error:
                        return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RegError.jpg", UriKind.Relative));
                }
            }
            // Reached for a target other than ImageSource, or for an enum value without a case, so
            // these show the generic data icon instead of nothing.
            return new BitmapImage(new Uri("/DaldaLia.SupportTool;component/Resources/Images/icons/32x32/Registry/RegData.jpg", UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) { throw new NotImplementedException(); }

        #endregion
    }

    /// <summary>
    /// Shows a waiting indicator while any one of three bound flags is true.
    /// </summary>
    internal sealed class WaitingConverter : IMultiValueConverter {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameters, System.Globalization.CultureInfo culture) {
            // A null array throws here; a non-null array of any other length is treated as not
            // waiting.
            if ((values == null))
            {
                throw new ArgumentNullException("No converter values detected");
            }
            if ((values.Length == 3)) {
                // Each value that is read must be a boxed bool, or its cast throws. The || stops
                // at the first true, so later values are not cast: {false, true, x} gives Visible
                // without reading x.
                if (((bool)(values[0]) || (bool)(values[1]) || (bool)(values[2])))
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture) { throw new NotImplementedException(); }

        #endregion
    }
}
