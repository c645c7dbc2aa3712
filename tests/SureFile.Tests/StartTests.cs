using Lanvifen.Equipment.Util;
using Xunit;

namespace SureFile.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProductAndVersionComeFromTheAssembly()
        {
            Assert.Equal("SureFile", CurrentAssembly.Product);
            Assert.Equal("3.2.0", CurrentAssembly.VersionShortStr);
        }
    }
}
