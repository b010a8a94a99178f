using PrireLin.Components.GUI.NativeControls;
using Xunit;

namespace NativeControls.Tests
{
    public class MD5ProviderTests
    {
        /// <summary>
        /// A password with umlauts passes against its own hash, and one that differs only in those
        /// letters does not.
        /// </summary>
        [Fact]
        public void PasswordsThatDifferInNonAsciiLettersDoNotValidateEachOther()
        {
            byte[] hash = MD5Provider.CreateMD5Checksum("Grüße", 4, "salt");

            Assert.True(MD5Provider.IsPasswordValid("Grüße", hash));
            Assert.False(MD5Provider.IsPasswordValid("Gräße", hash));
        }
    }
}
