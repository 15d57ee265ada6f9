using WiSeVNC.Service.WCF;
using Xunit;

namespace WiSeVNC.Tests.Service
{
    public class LicenceTests
    {
        [Fact]
        public void SaveKeyAnswersTheLicenceErrorCodeWithoutATrustedBuild()
        {
            TestEnvironment.Prepare();
            Contract contract = new Contract();

            Assert.Equal(1030, contract.SaveKey(SettingsStoreTests.Password("x")));
        }
    }
}
