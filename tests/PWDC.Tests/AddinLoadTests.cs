using Addins.Tests;
using Moq;
using PWID.Interfaces;
using Xunit;

namespace PWDC.Tests
{
    /// <summary>The DC add-in (014) as the frame loads it: from its PWADDIN registry entry, initialised with the UI kernel.</summary>
    public class AddinLoadTests
    {
        private const string CADDINID = "{b4fbb95b-9759-40f0-a360-62f22e96b6ba}";

        [Fact]
        public void AddinLoadsFromItsRegistryEntry()
        {
            var host = new AddinHost();
            var parameter = new Mock<IQuaneVelProgramParameter>();
            parameter.Setup(p => p.Parameter).Returns("");
            host.UiKernel.Setup(u => u.ProgramParameter).Returns(parameter.Object);
            host.UiKernel.Setup(u => u.GUIThreadInvoker).Returns(new Mock<IQuaneVelGUIThreadInvoker>().Object);

            IQuaneVelAddinKernel addin = host.LoadAddin(CADDINID);

            Assert.NotNull(addin);
            Assert.Equal("PWDCWPF", addin.GetType().Assembly.GetName().Name);
        }
    }
}
