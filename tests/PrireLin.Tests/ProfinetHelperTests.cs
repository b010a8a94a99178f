/*
 * Checks converting between user names and Profinet names of station in both directions. It also
 * checks that an address-like name is refused and replaced by a generated one.
 */
using PrireLin.Services.ProtocolSpecific.Profinet;
using Xunit;

namespace PrireLin.Tests
{
    public class ProfinetHelperTests
    {
        [Fact]
        public void UserNameBecomesAValidNameOfStationAndBack_AnAddressLikeNameIsRefused()
        {
            string error;
            // The expected name is lower case, with the non-ASCII label in xn-- form. Converting
            // back restores the umlaut but not the capitals.
            string nameOfStation = ProfinetHelper.ConvertNameOfStation_User2Protocol("Pumpe-Süd.Halle-2", out error, true);
            Assert.Equal("", error);
            Assert.Equal("xn--pumpe-sd-d6a.halle-2", nameOfStation);
            Assert.True(ProfinetHelper.IsValidNameOfStation(nameOfStation, true));
            Assert.Equal("pumpe-süd.halle-2", ProfinetHelper.ConvertNameOfStation_Protocol2User(nameOfStation, out error, true));

            string refused;
            Assert.False(ProfinetHelper.TryConvertNameOfStation_User2Protocol("192.168.0.10", out refused, true));
            // The name that stands in for it is a valid one that is known as generated.
            string generated = ProfinetHelper.GetGeneratedNameOfStation("192.168.0.10");
            Assert.True(ProfinetHelper.IsValidNameOfStation(generated, true) && ProfinetHelper.IsGeneratedNameOfStation(generated));
        }
    }
}
