using Mideto.ProtectorSvc.Interop;
using Xunit;

namespace SpyCatcher.Tests
{
    public class BuildTests
    {
        [Fact]
        public void InteropEnumsKeepTheirValues()
        {
            Assert.Equal(5u, (uint)PrivilegeType.Base);
        }
    }
}
