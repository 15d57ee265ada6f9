using System;
using System.Windows.Data;

namespace WiSeVNC.Manager.Converters
{
    /// <summary>
    /// Radio-button style binding: true only when the enum's name equals the parameter string.
    /// </summary>
    internal sealed class EnumBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Enum)
                return value.ToString() == parameter as string;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if ((bool)value)
                    return Enum.Parse(targetType, parameter as string);
            }
            catch
            {
            }

            // Unchecking, or a name that does not parse, leaves the source unchanged: the button
            // the user checked writes its own value.
            return Binding.DoNothing;
        }

        #endregion
    }
}
