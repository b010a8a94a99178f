/*
 * Names and PFDCP product group tokens shared by the PNIO communication code.
 */
namespace PnioComm.Shared
{
    public class PnioCommConst
    {
        public const string Name = "PNIO CommDTM";
        public const string PnioChannelIdentifier = "PNIO";

        public const string PfdcpScanProductPnio = "PNIO";
        public const string PfdcpScanProductPnioLegacy = "PNIO_V1";
    }
}
