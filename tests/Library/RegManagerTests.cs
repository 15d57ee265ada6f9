using System;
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
        public void DaysUntrustedGivesItsCode()
        {
            Assert.Equal(-1020, RegManager.Instance.Days);
        }

        [Fact]
        public void UsernameUntrustedIsUnlicensed()
        {
            Assert.Equal("Unlicensed", RegManager.Instance.Username);
        }

        [Fact]
        public void SaveSingleKeyUntrustedThrows1030()
        {
            SecureString key = SecureString.Empty;
            key.String = "x";

            RegException error = Assert.Throws<RegException>(() => RegManager.Instance.SaveSingleKey(key));

            Assert.Equal(1030, error.ErrorCode);
        }

        [Fact]
        public void InstallDateWithoutMarkerFileIsNoInstallDate()
        {
            Assert.True(RegManager.Instance.InstallDate < new DateTime(2013, 1, 1));
        }
    }
}
