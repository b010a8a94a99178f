/*
 * Finds devices with a PFDCP scan: one broadcast request addressed to the PNIO and PNIO_V1 product
 * groups, then one unicast request per optional remote address, each asking for the same fixed key
 * set. Every reply frame goes through CheckResponseFrame, and accepted frames are collected in
 * arrival order, broadcast ones first. Each send blocks on its wait signal before the response is
 * fetched by request id. A client is created and closed here only when the caller passes none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PF.FT.Communication.Pfdcp;
using PF.FT.Net;

namespace PnioComm.Shared
{
    /// <summary>
    /// Helper class for execution of PFDCP scan request
    /// </summary>
    public static class PfdcpScan
    {
        private static PfdcpVarGetConfigurationKeys GetConfigurationKeys()
        {
            // Asks for MAC, current IPv4 settings, device identity and instance-0 PNIO ids;
            // CheckResponseFrame later tests that several of these keys are present.
            string[] reqKeys = new string[]
            {
                // Ethernet Interface
                PfdcpKeys.Ethernet.MacAddress(0),
                // IP Suite
                PfdcpKeys.IP.AddrActIpv4(0, 0),
                PfdcpKeys.IP.NetmaskActIpv4(0, 0),
                PfdcpKeys.IP.GatewayActIpv4(0, 0),
                // Device Instance
                "Tag",
                "ProductGroup",
                "ProductType",
                "SoftwareRevision",
                "Serial",
                // PNIO Specific
                "PnioCapabilities",
                "PnioNumInstances",
                PfdcpKeys.Pnio.ManufacturerId(0),
                PfdcpKeys.Pnio.DeviceId(0),
                PfdcpKeys.Pnio.LocalIndex(0)
            };

            // A new object is returned per call, so each request frame gets its own variable.
            return new PfdcpVarGetConfigurationKeys(reqKeys);
        }

        private static bool CheckResponseFrame(PfdcpFrame frame, bool pnioDataRequired)
        {
            //PFDCP_Da="PNIO"
            PfdcpVarString productVar = frame.GetVariable<PfdcpVarString>("ProductGroup");
            // A frame without a ProductGroup value is rejected outright.
            if (productVar != null && !string.IsNullOrEmpty(productVar.Value))
            {
                // ProductGroup is a semicolon list matched by whole tokens, e.g. "PNIO_V1;IO"
                // matches but "PNIO_V2" does not.
                if (productVar.Value.Split(';').Contains(PnioCommConst.PfdcpScanProductPnio) || productVar.Value.Split(';').Contains(PnioCommConst.PfdcpScanProductPnioLegacy))
                {
                    // A PNIO_V1 token alone counts as having PNIO data; a plain PNIO device must
                    // show it through the capability bits below.
                    bool pnioDataAvailable = productVar.Value.Split(';').Contains(PnioCommConst.PfdcpScanProductPnioLegacy);

                    if (frame.Variables[PfdcpKeys.IP.AddrActIpv4(0, 0)] != null &&
                            frame.Variables["Tag"] != null &&  // PFDCP_DaPnioAliasName (NameOfStation)
                            frame.Variables[PfdcpKeys.Ethernet.MacAddress(0)] != null)
                    {
                        // Without the PNIO requirement, the product group plus IP, Tag and MAC are
                        // enough.
                        if(!pnioDataRequired)
                            return true;

                        if (!pnioDataAvailable)
                        {
                            PfdcpVarUnsignedInteger pnioCapVar = frame.GetVariable<PfdcpVarUnsignedInteger>("PnioCapabilities");
                            if (pnioCapVar != null)
                            {
                                // Both bit 0 and bit 1 must be set: a value of 3 qualifies, 1 or 2
                                // does not.
                                if ((pnioCapVar.Value & 1) != 0 && (pnioCapVar.Value & 2) != 0)
                                    pnioDataAvailable = true;
                            }
                        }

                        // Even with PNIO data indicated, the instance count and the three
                        // instance-0 PNIO variables must all be present.
                        if (pnioDataAvailable &&
                            frame.Variables["PnioNumInstances"] != null && // PFDCP_DaPnioNumInstances
                            frame.Variables[PfdcpKeys.Pnio.ManufacturerId(0)] != null && // PFDCP_DaPnioInst0_DeviceVendorId
                            frame.Variables[PfdcpKeys.Pnio.DeviceId(0)] != null &&      // PFDCP_DaPnioInst0_DeviceId
                            frame.Variables[PfdcpKeys.Pnio.LocalIndex(0)] != null)      // PFDCP_DaPnioInst0_DeviceInstanceID
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static List<PfdcpResponseFrame> Execute(PfdcpClient pfdcpClient = null, List<IPAddress> remoteSubnetAdresses = null, bool pnioDataRequired = true)
        {
            List<PfdcpResponseFrame> result = new List<PfdcpResponseFrame>();
            // Tracks ownership: only a client created here is closed at the end.
            bool closePfdcpClient = false;
            if (pfdcpClient == null)
            {
                pfdcpClient = new PfdcpClient(false);
                closePfdcpClient = true;
            }

            // Broadcast
            PfdcpFrame fsbFrame = new PfdcpFrame();
            // Each frame takes a fresh request id, which is later used to fetch its response.
            fsbFrame.Header.RequestId = pfdcpClient.NextRequestId;
            fsbFrame.Header.DestinationAddress = new PfdcpAddressProductGroup(new string[] { PnioCommConst.PfdcpScanProductPnio, PnioCommConst.PfdcpScanProductPnioLegacy });
            fsbFrame.Variables.Add(PfdcpScan.GetConfigurationKeys());

            PfdcpRequest request = new PfdcpRequest(IPAddress.BroadcastIPv4Address, fsbFrame);
            // One retry with a 1000 ms timeout; replies from many devices are collected for this
            // single request.
            request.MultipleResponsesExpected = true;
            request.Retries = 1;
            request.TimeoutMs = 1000;

            var waitSignal = pfdcpClient.Send(request);
            // Blocks until the client signals that the request is finished; no timeout is passed
            // to WaitOne.
            waitSignal.WaitOne();
            PfdcpResponse response = pfdcpClient.GetResponse(fsbFrame.Header.RequestId);
            if (!PfdcpResponse.IsEmpty(response))
            {
                foreach (PfdcpResponseFrame resFrame in response.Responses)
                {
                    if(CheckResponseFrame(resFrame.Frame, pnioDataRequired))
                        result.Add(resFrame);
                }
            }

            if(remoteSubnetAdresses != null)
            {
                foreach (IPAddress remoteIpAddress in remoteSubnetAdresses)
                {
                    PfdcpFrame fsbFrame2 = new PfdcpFrame();
                    fsbFrame2.Header.RequestId = pfdcpClient.NextRequestId;
                    // Unicast frames carry an empty destination address instead of the product
                    // group filter, so for these the product group is checked only in
                    // CheckResponseFrame.
                    fsbFrame2.Header.DestinationAddress = new PfdcpAddressEmpty(null);
                    fsbFrame2.Variables.Add(PfdcpScan.GetConfigurationKeys());

                    PfdcpRequest request2 = new PfdcpRequest(remoteIpAddress, fsbFrame2);
                    request2.MultipleResponsesExpected = false; // To detect timeout error
                    request2.Retries = 1;
                    request2.TimeoutMs = 1000;

                    var waitSignal2 = pfdcpClient.Send(request2);
                    waitSignal2.WaitOne();
                    PfdcpResponse response2 = pfdcpClient.GetResponse(fsbFrame2.Header.RequestId);
                    // Results are not de-duplicated: a device that answers both the broadcast and
                    // a unicast appears twice.
                    if (!PfdcpResponse.IsEmpty(response2))
                        foreach (PfdcpResponseFrame resFrame in response2.Responses)
                            if (CheckResponseFrame(resFrame.Frame, pnioDataRequired))
                                result.Add(resFrame);
                }
            }

            if(closePfdcpClient)
                pfdcpClient.Close();

            return result;
        }

    }
}
