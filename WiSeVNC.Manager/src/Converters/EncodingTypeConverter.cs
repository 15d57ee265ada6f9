/*
 * Maps a collection of encoding types to check-box states, one box per enum name passed as the
 * converter parameter. Convert stores the bound collection in a field and reports whether the
 * named value is in it. ConvertBack edits that same stored collection in place and returns it, so
 * it relies on Convert having run first for the binding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using WcfProxy=WiSeVNC.Manager.WcfProxy;
using System.Collections.ObjectModel;

namespace WiSeVNC.Manager.Converters
{
    internal sealed class EncodingTypeConverter : IValueConverter
    {
        private ObservableCollection<WcfProxy.EncodingType> encodingtypes;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than an ObservableCollection of EncodingType leaves the field null,
            // which turns later ConvertBack calls into no-ops.
            encodingtypes = value as ObservableCollection<WcfProxy.EncodingType>;
            if (encodingtypes != null)
            { 
                try
                {
                    string param = parameter as string;
                    if (param != null)
                        return IsPresent(encodingtypes, (WcfProxy.EncodingType)Enum.Parse(typeof(WcfProxy.EncodingType), param));
                }
                catch
                {
                }
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (encodingtypes != null)
            { 
                try
                {
                    bool newval = (bool)value;
                    WcfProxy.EncodingType encodingtype = (WcfProxy.EncodingType)Enum.Parse(typeof(WcfProxy.EncodingType), parameter as string);
                    // Unchecking Raw is ignored, so Raw is never removed here. Checking adds a
                    // value only if it is absent, so this code adds no duplicates.
                    if (newval || encodingtype != WcfProxy.EncodingType.Raw)
                    {
                        bool oldval = IsPresent(encodingtypes, encodingtype);
                        if (newval && !oldval)
                        {
                            encodingtypes.Add(encodingtype);
                        }
                        else if (!newval)
                        {
                            if (oldval)
                                encodingtypes.Remove(encodingtype);
                        }
                    }
                }
                catch
                {
                }
            }

            // Returns the same collection object whether or not it changed; parse and cast
            // failures are swallowed.
            return encodingtypes;
        }

        #endregion

        private bool IsPresent(ObservableCollection<WcfProxy.EncodingType> encodingtypes, WcfProxy.EncodingType encodingtype)
        {
            foreach (WcfProxy.EncodingType et in encodingtypes)
            {
                if (et == encodingtype)
                    return true;
            }

            return false;
        }
    }
}
