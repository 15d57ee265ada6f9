/*
 * Turns registration state from RegManager into display values, chosen by the string passed as the
 * converter parameter; the bound value itself is ignored. Day counts come back as text, and dates
 * as short date and time in the current UI culture. The two colour commands return a brush for
 * three bands: above WarnDays, from 1 to WarnDays, and everything else. An unknown or missing
 * command gives null, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using WiSeVNC.Library.Registration;
using WiSeVNCplatform;

namespace WiSeVNC.Manager.Converters
{
    internal sealed class RegManagerConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string command = parameter as string;
            if(command != null)
            {
                switch (command)
                {
                    case "TrialDays":
                        int td = RegManager.TrialDays;
                        return td.ToString();

                    case "ElapsedDays":
                        // RegManager.Instance.Days is treated as the days remaining, so elapsed is
                        // the trial length minus it: with 30 trial days and 12 left, this shows
                        // 18.
                        return (RegManager.TrialDays - RegManager.Instance.Days).ToString();

                    case "DaysToEnd":
                        string daystoend = string.Empty;
                        int dtend = RegManager.Instance.Days;
                        // Zero or fewer days left counts as expired; exactly 1 uses the one-day
                        // text, which the resources hold under TrialDaysToEndPlural ("{0} days" is
                        // under TrialDaysToEndSingular).
                        if (dtend <= 0)
                            daystoend = string.Format(Strings.TrialDaysToEndExpired, dtend);
                        else if (dtend == 1)
                            daystoend = string.Format(Strings.TrialDaysToEndPlural, dtend);
                        else
                            daystoend = string.Format(Strings.TrialDaysToEndSingular, dtend);

                        return daystoend;

                    case "InstallDate":
                        DateTime installdate = RegManager.Instance.InstallDate;
                        return installdate.ToString("g", System.Threading.Thread.CurrentThread.CurrentUICulture);

                    // Expiry is computed as install date plus TrialDays, not read from RegManager.
                    case "ExpiryDate":
                        DateTime expirydate = RegManager.Instance.InstallDate;
                        return expirydate.AddDays(RegManager.TrialDays).ToString("g", System.Threading.Thread.CurrentThread.CurrentUICulture);

                    case "ColorDays":
                        try
                        {
                            int days = RegManager.Instance.Days;
                            // For example, with TrialDays 30 and WarnDays 5, days 6 to 30 are
                            // green and 1 to 5 are dark goldenrod. Zero, negatives and anything
                            // above TrialDays fall through to red.
                            if ((days <= RegManager.TrialDays) && (days > RegManager.WarnDays))
                                return Brushes.ForestGreen;
                            else if ((days > 0) && (days <= RegManager.WarnDays))
                                return Brushes.DarkGoldenrod;
                            else
                                return Brushes.Red;
                        }
                        catch
                        {
                            // Any exception from RegManager shows a neutral grey instead of a
                            // status colour.
                            return Brushes.LightGray;
                        }

                    case "GradientBrushDays":
                        try
                        {
                            // Uses the same bands as ColorDays, but the brushes come from
                            // application resources. A missing resource makes FindResource throw,
                            // which yields the solid grey brush below; a resource of another type
                            // yields null.
                            App app = Application.Current as App;
                            int days = RegManager.Instance.Days;
                            if ((days <= RegManager.TrialDays) && (days > RegManager.WarnDays))
                                return app.FindResource("PiDayGradientBrush") as LinearGradientBrush;
                            else if ((days > 0) && (days <= RegManager.WarnDays))
                                return app.FindResource("PiDayWarnGradientBrush") as LinearGradientBrush;
                            else
                                return app.FindResource("PiExpiredGradientBrush") as LinearGradientBrush;
                        }
                        catch
                        {
                            return Brushes.LightGray;
                        }
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
