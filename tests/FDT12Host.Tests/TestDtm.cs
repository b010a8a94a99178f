/*
 * Declares a COM-visible DTM and its COM-visible GUI class for the host tests.
 */
using System.Runtime.InteropServices;
using BrinoLin.Components.Hosts.FDT12Host.DTMTransparentProxy;

namespace FDT12Host.Tests
{
    /// <summary>A DTM of the framework, as the product DTMs declare theirs.</summary>
    [ProgId("FDT12Host.Tests.Dtm")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7e3b55b8-3b8e-4c58-9a85-5a8a0b0c0054")]
    [ComVisible(true)]
    public class TestDtm : DTMTransparentProxyBase
    {
        /// <summary>
        /// The base receives the DTM's display name and the GUI class type to use, and null for its
        /// last argument.
        /// </summary>
        public TestDtm() : base("FDT12Host Test DTM", typeof(TestDtmGui), null)
        {
        }
    }

    [ProgId("FDT12Host.Tests.DtmGui")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1f6f1c2e-8d0e-4a7c-b6f4-2a8c0b0c0054")]
    [ComVisible(true)]
    public class TestDtmGui : GUITransparentProxy
    {
    }
}
