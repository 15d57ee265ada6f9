using System;
using System.Collections.ObjectModel;
using System.Globalization;
using WiSeVNC.Library.Registration;
using WiSeVNC.Manager.Converters;
using WiSeVNC.Manager.WcfProxy;
using Xunit;

namespace WiSeVNC.Tests.Manager
{
    /// <summary>
    /// A test that needs WPF: the converters implement IValueConverter (PresentationFramework),
    /// which Mono lacks, so there they are skipped.
    /// </summary>
    internal sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.Data.IValueConverter, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") == null)
                Skip = "no WPF (PresentationFramework) here";
        }
    }

    public class ConverterTests
    {
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        [WpfFact]
        public void EncodingCheckboxesEditTheCollectionButKeepRaw()
        {
            EncodingTypeConverter converter = new EncodingTypeConverter();
            ObservableCollection<EncodingType> types = new ObservableCollection<EncodingType> { EncodingType.Raw, EncodingType.ZRLE };

            Assert.Equal(true, converter.Convert(types, typeof(bool), "ZRLE", Culture));
            Assert.Equal(false, converter.Convert(types, typeof(bool), "Hextile", Culture));
            converter.ConvertBack(true, typeof(object), "Hextile", Culture);
            converter.ConvertBack(false, typeof(object), "ZRLE", Culture);
            converter.ConvertBack(false, typeof(object), "Raw", Culture);
            Assert.Equal(new[] { EncodingType.Raw, EncodingType.Hextile }, types);
        }

        [WpfFact]
        public void SecurityCheckboxesMayEmptyTheCollection()
        {
            SecurityTypeConverter converter = new SecurityTypeConverter();
            ObservableCollection<SecurityType> types = new ObservableCollection<SecurityType> { SecurityType.None, SecurityType.Basic };

            Assert.Equal(true, converter.Convert(types, typeof(bool), "Basic", Culture));
            converter.ConvertBack(false, typeof(object), "Basic", Culture);
            converter.ConvertBack(false, typeof(object), "None", Culture);
            Assert.Empty(types);
        }

        [WpfFact]
        public void EnumRadioButtonsPickTheirMemberAndUncheckedGivesTheFirst()
        {
            EnumBoolConverter converter = new EnumBoolConverter();

            Assert.Equal(true, converter.Convert(ScreenRule.Full, typeof(bool), "Full", Culture));
            Assert.Equal(false, converter.Convert(ScreenRule.Full, typeof(bool), "Primary", Culture));
            Assert.Equal(ScreenRule.Secondary, converter.ConvertBack(true, typeof(ScreenRule), "Secondary", Culture));
            Assert.Equal(ScreenRule.Unknown, converter.ConvertBack(false, typeof(ScreenRule), "Secondary", Culture));
        }

        [WpfFact]
        public void LicenceValuesShowTheUntrustedAnswer()
        {
            TestEnvironment.Prepare();
            RegManagerConverter converter = new RegManagerConverter();

            Assert.Equal(RegManager.TrialDays.ToString(), converter.Convert(null, typeof(string), "TrialDays", Culture));
            Assert.Equal((RegManager.TrialDays + 1020).ToString(), converter.Convert(null, typeof(string), "ElapsedDays", Culture));
            Assert.Equal("WPIS trial days to end: -1020 (expired)", converter.Convert(null, typeof(string), "DaysToEnd", Culture));
            Assert.Equal("#FFFF0000", converter.Convert(null, typeof(object), "ColorDays", Culture).ToString());
            Assert.Null(converter.Convert(null, typeof(string), "Unknown", Culture));
        }
    }
}
