/*
 * Checks that a LocalizedString takes its text from a registered resource file when the key is
 * there, and its default text otherwise.
 */
using BrinoLin.Infrastructure.Localization;
using Xunit;

namespace PrireLin.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void TextComesFromTheResourceOrFallsBackToTheDefaultText()
        {
            CodiaResourceManager.RegisterDeviceType("LocalizationTests", "instance");
            CodiaResourceManager.RegisterResourceFile("LocalizationTests", typeof(LocalizationTests).Assembly.FullName, "PrireLin.Tests.TestStrings.resources");
            ResourceManager resources = CodiaResourceManager.GetResourceManager("LocalizationTests", "instance");

            // The argument is itself formatted: "{0}!" with Bob gives "Bob!". The result then
            // reads "Hello Bob!" from the resource, where the default text would have given "Hi
            // Bob!".
            string withResource = resources.GetString(new LocalizedString("TestStrings", "Greeting", "3f2c0d6e-4b7a-4d55-9c1e-2a7b8e0f1a11", "Hi {0}", "greeting", new UnlocalizedString("{0}!", "Bob")));
            string withoutResource = resources.GetString(new LocalizedString("TestStrings", "Farewell", "8d1e5c2a-6f3b-4e77-a0d4-5b9c7e2f3a22", "Bye {0}", "farewell", "Bob"));

            Assert.Equal("Hello Bob!", withResource);
            Assert.Equal("Bye Bob", withoutResource);
        }
    }
}
