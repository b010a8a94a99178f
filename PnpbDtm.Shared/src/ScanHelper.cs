/*
 * Runs the PA slave scan of one channel as a resumable sequence on the asynchronous execution
 * framework. Sequence_ScanFap packs its arguments into an object array and starts the sequence,
 * and the proxy unpacks that array into the implementation. The implementation has
 * PAScanningSupport scan the channel for slaves, then scans each slave found, one child sequence
 * at a time. While a child is pending, the locals are pushed onto the context and the method
 * returns; on re-entry the execution position tells where to continue and the locals are popped
 * back.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using PrireLin.Frameworks.Communication.Profinet;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.TransactionManagementService;

namespace PnpbDtm.Shared
{
    // this class is used to choose a sequence to capture the PA-Slave Scanning Sequence ...

    public class ScanHelper
    {
        #region Types ...

        public delegate bool CancelCheckFunc();

        /// <summary>
        /// Set as the sequence result, with an empty parameter array, when the cancel check returns
        /// true.
        /// </summary>
        public class CanceledException : CoDIAException
        {
            public CanceledException()
            { }
        }

        #endregion Types

        // this sequence scans all PA-Slaves of a given PNIO- Obtanor channel ...

        private void Sequence_ScanFap_Impl_44B693F5(SequenceContext context, IDeviceModelCommunicationServer pnioComm, ITransactionManagementServer obtanorComm, ConnectionHandle pnioHandle, uint channel, System.Action<uint> progressCallback = null, CancelCheckFunc cancelCheckback = null)
        {
            // These locals must survive a suspension, so SaveScanFapContext pushes them and the
            // restore block below pops them back in reverse order.
            PAScanningSupport pas = default(PAScanningSupport);
            List<PAScanningSupport.ScanResultBase> scanResultsPa = default(List<PAScanningSupport.ScanResultBase>);
            List<PAScanningSupport.ScanResultBase> pAScanningSupport_ScanResult = default(List<PAScanningSupport.ScanResultBase>);
            double PAScanningSupport_Increment = default(double);
            double PAScanningSupport_Progress = default(double);
            IEnumerator<PAScanningSupport.ScanResultBase> enumerator = default(IEnumerator<PAScanningSupport.ScanResultBase>);
            bool dtmScanWasCanceled = default(bool);
            object[] ignore = default(object[]);


            // prepare execution context ...
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            // restore context variables in case of sequence continued from extern ...
            if (context.ExecutionPosition != 0)
            {
                // Pops mirror the pushes in SaveScanFapContext in reverse order; a new local has
                // to be added to both at matching positions, or the casts here get the wrong
                // objects.
                ignore = (object[])context.PopObject();
                dtmScanWasCanceled = (bool)context.PopObject();
                enumerator = (IEnumerator<PAScanningSupport.ScanResultBase>)context.PopObject();
                PAScanningSupport_Progress = (double)context.PopObject();
                PAScanningSupport_Increment = (double)context.PopObject();
                pAScanningSupport_ScanResult = (List<PAScanningSupport.ScanResultBase>)context.PopObject();
                scanResultsPa = (List<PAScanningSupport.ScanResultBase>)context.PopObject();
                pas = (PAScanningSupport)context.PopObject();
            }

            // Only positions 0, 1 and 2 are handled: 0 starts, 1 evaluates the channel scan and 2
            // evaluates a slave scan, matching the numbers passed to WaitForResponse below.
            if (context.ExecutionPosition > 2)
                throw new ExecutionFinishedException();

            // Resuming at position 2 skips the channel scan part and goes straight into the slave
            // loop to evaluate the finished slave scan.
            bool evaluateScanDevice = context.ExecutionPosition == 2;
            bool scanDevices = evaluateScanDevice;

            if (!evaluateScanDevice)
            {
                if (context.ExecutionPosition == 0)
                {
                    // let's start...
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                        Debugger.Break();

                    pas = new PAScanningSupport();
                    scanResultsPa = new List<PAScanningSupport.ScanResultBase>();

                    // scan the FAP for PA-Slaves ...
                    pas.Sequence_ScanFap(context.NewChild(), pnioComm, pnioHandle, channel + 1, channel);
                    context.Yield();

                    // yield handling ...
                    if (context.WaitForResponse(1))
                    {
                        // While the child is pending, the state is saved and the method returns;
                        // re-entry at position 1 continues with the evaluation below.
                        SaveScanFapContext(context, pas, scanResultsPa, pAScanningSupport_ScanResult, PAScanningSupport_Increment, PAScanningSupport_Progress, enumerator, dtmScanWasCanceled, ignore, pnioComm, obtanorComm, pnioHandle, channel, progressCallback, cancelCheckback);
                        return;
                    }
                    // A child that completed without suspending falls straight through to the
                    // evaluation.
                    context.BreakAfterYield = true;
                }

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    Debugger.Break();

                // evaluate result of Sequence_ScanFap
                if (!context.ExecutionResult.IsSuccessful())
                {
                    // A failed channel scan ends the sequence here without calling
                    // SetSequenceResult.
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                // as results we got a list of ScanResults ...
                DbC.Assert(this, context.ExecutionResult.ResponseParameters.Length == 1, "Expected exactly one object as successful result of Sequence_ScanFap!");
                // The child's single response parameter is the list of slaves found, which the
                // loop below walks.
                pAScanningSupport_ScanResult = context.ExecutionResult.ResponseParameters[0] as List<PAScanningSupport.ScanResultBase>;

                // scan Dtm of all found slaves ...
                if (pAScanningSupport_ScanResult.Count > 0)
                {
                    // Each slave is worth an equal share of 100 percent; for example, 8 slaves
                    // give 12.5, so after flooring the reported values run 12, 25, 37, 50, 62, 75,
                    // 87, 100.
                    PAScanningSupport_Increment = 100.0 / pAScanningSupport_ScanResult.Count;
                    PAScanningSupport_Progress = 0.0;

                    // The list's struct enumerator is boxed into the interface variable, so
                    // pushing it keeps its current position across a suspension.
                    enumerator = pAScanningSupport_ScanResult.GetEnumerator();
                    scanDevices = true;
                }
            }

            // With no slaves found, scanDevices stays false and the sequence succeeds with an
            // empty result list.
            if (scanDevices)
            {
                while (true)
                {
                    if (evaluateScanDevice)
                    {
                        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                            Debugger.Break();

                        // execution of Sequence_ScanDevice not longer going ...
                        if (context.ExecutionResult.IsSuccessful())
                        {
                            DbC.Assert(this, context.ExecutionResult.ResponseParameters.Length == 1, "Expected exactly one object as successful result of Sequence_ScanDevice!");
                            scanResultsPa.Add(context.ExecutionResult.ResponseParameters[0] as PAScanningSupport.ScanResultBase);
                        }
                        else
                        {
                            // A failed slave scan keeps the entry from the channel scan so the
                            // slave still appears; a lost connection also stops the loop, and the
                            // sequence then succeeds with the results gathered so far.
                            scanResultsPa.Add(enumerator.Current);
                            if (context.ExecutionResult.ResponseCode is PAScanningSupport.NoConnectionException)
                                break;
                        }
                    }

                    // The end of the list leaves the loop and finishes with Success.
                    if (!enumerator.MoveNext())
                        break;

                    // cancel requested ?
                    if (cancelCheckback != null)
                    {
                        // Checked before every slave; on cancel the results gathered so far are
                        // not returned.
                        if ((dtmScanWasCanceled = cancelCheckback()))
                        {
                            context.SetSequenceResult(new CanceledException(), new object[0]);
                            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                            return;
                        }
                    }

                    if (progressCallback != null)
                    {
                        // Progress is raised before the slave is scanned, so the last slave
                        // reports 100 as it starts.
                        PAScanningSupport_Progress += PAScanningSupport_Increment;
                        progressCallback(System.Convert.ToUInt32(System.Math.Floor(PAScanningSupport_Progress)));
                    }
                    // The child gets the FDT identifier of the channel, for example Segment1 for
                    // channel 0, and the slave entry from the channel scan.
                    pas.Sequence_ScanDevice(context.NewChild(), pnioComm, obtanorComm, pnioHandle, PnpbConst.Fdt.ChannelNo2ChannelIdent(channel), enumerator.Current);
                    context.Yield();

                    // yield handling ...
                    if (context.WaitForResponse(2))
                    {
                        // Same suspension as after the channel scan, but re-entry at position 2
                        // evaluates the slave result at the top of the loop.
                        SaveScanFapContext(context, pas, scanResultsPa, pAScanningSupport_ScanResult, PAScanningSupport_Increment, PAScanningSupport_Progress, enumerator, dtmScanWasCanceled, ignore, pnioComm, obtanorComm, pnioHandle, channel, progressCallback, cancelCheckback);
                        return;
                    }
                    context.BreakAfterYield = true;
                    // A slave scan that finished without suspending is evaluated on the next pass
                    // through the loop.
                    evaluateScanDevice = true;
                }
            }

            // The only response parameter is the result list, with one entry per slave handled,
            // either scanned or kept from the channel scan.
            ignore = new object[1];
            ignore[0] = scanResultsPa;
            context.SetSequenceResult(CoDIAException.Success, ignore);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Pushes the locals in the fixed order that the restore block pops in reverse, and writes
        /// the arguments back into the sequence parameter array at the indexes the proxy reads, so
        /// a resumed call sees the same values.
        /// </summary>
        private static void SaveScanFapContext(SequenceContext context, PAScanningSupport pas, List<PAScanningSupport.ScanResultBase> scanResultsPa, List<PAScanningSupport.ScanResultBase> pAScanningSupport_ScanResult, double increment, double progress, IEnumerator<PAScanningSupport.ScanResultBase> enumerator, bool dtmScanWasCanceled, object[] ignore, IDeviceModelCommunicationServer pnioComm, ITransactionManagementServer obtanorComm, ConnectionHandle pnioHandle, uint channel, System.Action<uint> progressCallback, CancelCheckFunc cancelCheckback)
        {
            context.PushObject(pas);
            context.PushObject(scanResultsPa);
            context.PushObject(pAScanningSupport_ScanResult);
            context.PushObject(increment);
            context.PushObject(progress);
            context.PushObject(enumerator);
            context.PushObject(dtmScanWasCanceled);
            context.PushObject(ignore);
            ((object[])context.SequenceParameters)[0] = pnioComm;
            ((object[])context.SequenceParameters)[1] = obtanorComm;
            ((object[])context.SequenceParameters)[2] = pnioHandle;
            ((object[])context.SequenceParameters)[3] = channel;
            ((object[])context.SequenceParameters)[4] = progressCallback;
            ((object[])context.SequenceParameters)[5] = cancelCheckback;
        }

        [SequenceImplementationFound]
        private void Sequence_ScanFap_Proxy_44B693F5(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
        {
            // Indexes 0 to 5 follow the array built in Sequence_ScanFap; optional callbacks that
            // were not given arrive as null.
            object[] _params = context.SequenceParameters;
            Sequence_ScanFap_Impl_44B693F5(
                context, 
                (PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer)_params[0], 
                (BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer)_params[1], 
                (ConnectionHandle)_params[2], 
                (System.UInt32)_params[3], 
                (Action<UInt32>)_params[4], 
                (CancelCheckFunc)_params[5]);
        }

        /// <summary>
        /// A null context starts a fresh sequence; a disposed one is refused with
        /// ObjectDisposedException.
        /// </summary>
        public void Sequence_ScanFap(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer pnioComm, BrinoLin.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer obtanorComm, ConnectionHandle pnioHandle, System.UInt32 channel, [System.Runtime.InteropServices.Optional] Action<UInt32> progressCallback, [System.Runtime.InteropServices.Optional] CancelCheckFunc cancelCheckback)
        {
            BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction(Sequence_ScanFap_Proxy_44B693F5);
            if (context == null) 
                context = new SequenceContext();
            if (context.IsDisposed()) 
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            
            // The order here must match the casts in the proxy and the writes in
            // SaveScanFapContext.
            object[] sequenceParameters = new object[] { pnioComm, obtanorComm, pnioHandle, channel, progressCallback, cancelCheckback };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
        }
    }
}
