using System;
using System.Security.Cryptography;
using System.Text;
using DaldaLia.Security;
using WiSeVNC.Library.Registration;
using Xunit;

namespace WiSeVNC.Tests.Library
{
    /// <summary>
    /// The licence API as the service, the manager and the setup call it. This machine runs no
    /// signed product, so the trust check answers untrusted and nothing may pass it.
    /// </summary>
    public class RegManagerTests
    {
        public RegManagerTests()
        {
            TestEnvironment.Prepare();
        }

        [Fact]
        public void Days_untrusted_gives_its_code()
        {
            Assert.Equal(-1020, RegManager.Instance.Days);
        }

        [Fact]
        public void Username_untrusted_is_unlicensed()
        {
            Assert.Equal("Unlicensed", RegManager.Instance.Username);
        }

        [Fact]
        public void IsExpired_untrusted()
        {
            Assert.True(ExpiryChecker.IsExpired());
        }

        [Fact]
        public void SaveSingleKey_untrusted_throws_1030()
        {
            SecureString key = SecureString.Empty;
            key.String = "x";

            RegException error = Assert.Throws<RegException>(() => RegManager.Instance.SaveSingleKey(key));

            Assert.Equal(1030, error.ErrorCode);
        }

        [Fact]
        public void InstallDate_without_marker_file_is_no_install_date()
        {
            Assert.True(RegManager.Instance.InstallDate < new DateTime(2013, 1, 1));
        }

        [Fact]
        public void SecureHelper_made_before_SetKey_round_trips_under_its_cover_only()
        {
            // RegManager makes its helper before its static constructor installs the key.
            SecureHelper helper = new SecureHelper(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            SecureHelper other = new SecureHelper(new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 });
            SecureString.SetKey(new byte[24], new byte[16]);
            byte[] blob = Encoding.UTF8.GetBytes("licence cache");
            SecureString key = SecureString.Empty;
            key.String = "x";

            byte[] encrypted = helper.SetEnc(blob);

            Assert.NotEqual(blob, encrypted);
            Assert.Equal(blob, helper.toHex(encrypted));
            Assert.Equal(key.String, helper.SetDec(helper.SetEnc(key)).String);
            Assert.Throws<CryptographicException>(() => other.toHex(encrypted));
        }
    }
}
