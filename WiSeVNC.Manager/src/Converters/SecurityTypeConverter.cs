/*
 * Maps a collection of security types to check-box states, one per enum name given as the
 * converter parameter. Convert keeps the bound collection in a field and tests membership.
 * ConvertBack adds or removes the named value in that stored collection and hands the same object
 * back, so it works only after Convert has run for the binding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using WcfProxy=WiSeVNC.Manager.WcfProxy;
using System.Collections.ObjectModel;

namespace WiSeVNC.Manager.Converters
{
    internal sealed class SecurityTypeConverter : IValueConverter
    {
        private ObservableCollection<WcfProxy.SecurityType> securitytypes;

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            securitytypes = value as ObservableCollection<WcfProxy.SecurityType>;
            if (securitytypes != null)
            {
                try
                {
                    string param = parameter as string;
                    if (param != null)
                        return IsPresent(securitytypes, (WcfProxy.SecurityType)Enum.Parse(typeof(WcfProxy.SecurityType), param));
                }
                catch
                {
                }
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (securitytypes != null)
            { 

                try
                {
                    // Every value can be unchecked here, so the collection may end up empty; a
                    // value is added only when absent.
                    bool newval = (bool)value;
                    WcfProxy.SecurityType securitytype = (WcfProxy.SecurityType)Enum.Parse(typeof(WcfProxy.SecurityType), parameter as string);
                    bool oldval = IsPresent(securitytypes, securitytype);
                    if (newval && !oldval)
                    {
                        securitytypes.Add(securitytype);
                    }
                    else if (!newval)
                    {
                        if (oldval)
                            securitytypes.Remove(securitytype);
                    }
                }
                catch
                {
                }
            }

            // When Convert saw no matching collection, the field is null and null is returned.
            return securitytypes;
        }

        #endregion    

        /// <summary>
        /// Linear scan by equality; an empty collection gives false.
        /// </summary>
        private bool IsPresent(ObservableCollection<WcfProxy.SecurityType> securitytypes, WcfProxy.SecurityType securitytype)
        {
            foreach (WcfProxy.SecurityType st in securitytypes)
            {
                if (st == securitytype)
                    return true;
            }

            return false;
        }
    }
}
