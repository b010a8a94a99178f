/*
 * Runs a download of the offline dataset to a device as a resumable sequence, and registers it
 * with the function execution server under the name "Download". Sequence_PerformUpDownload binds a
 * proxy and implementation pair to a SequenceContext and hands it to CoRoutine.ExecuteSequence.
 * The implementation checks the dataset constraints, runs the pre-download hook, writes the
 * objects from GetDataObjects, marks their online counterparts invalid and then runs the
 * post-download hook. At each child call the method may save its locals on the context and return;
 * a later call with a nonzero ExecutionPosition restores them and jumps back to the matching
 * label. Each hook has two overloads: the one taking HookArgs clears ErrorHandled and then runs
 * the parameterless one, which by default reports success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.Framework;

using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;

using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Implementation of a download port
    /// </summary>
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    abstract public partial class DownloadPortBase : UpDownloadPortBase
    {
        #region Constructors
        /// <summary>
        /// Constructs module.
        /// </summary>
        /// <param name="uploadSession">Session to be used for offline uploaded data.</param>
        protected DownloadPortBase(OnlineSessionBase uploadSession) :
            base(uploadSession)
        {
        }
        #endregion

        #region ComponentBase members 
        /// <summary>
        /// Registers the download function during initialization
        /// </summary>
        protected internal override void InitializeInternal()
        {
            // Base initialization runs before this class adds its own function descriptor.
            base.InitializeInternal();

            // Starting "Download" calls StartUpDownload and cancelling it calls
            // CancelFunctionExecution; neither of them is defined in this class body.
            FunctionExecutionServer.AddFunctionDescriptor(new FunctionDescriptor(
                "Download",
                new FunctionDescriptor.StartFunctionDelegate(this.StartUpDownload),
                new FunctionDescriptor.CancelFunctionDelegate(this.CancelFunctionExecution)));
        }

        /// <summary>
        /// Implementation of a LocalizedStringGenerator. Must return the title shown at progress bar during
        /// up/download command execution.
        /// <returns>Returns the title shown at progress bar during up/download command execution.</returns>
        /// </summary>
        protected override LocalizedString GetProgressTitle()
        {
            // The arguments are a resource set, a key, an identifier, the fallback text and a
            // description of where the text appears; a new LocalizedString is built on every call.
            return new LocalizedString("PrireLin.BaseModules.Strings", "DownloadProgressTitle",
                "5039c01a-0acb-433f-b8e1-da5321749665", "Downloading...", "Title shown at progress bar during operation");
        }

        #region Build by OCP Sequence Compiler 0.0.0.0
        /// <summary>
        /// Code for given sequence function was automatically built by OCP Sequence Compiler from source sequence function. DO NOT DELETE THIS COMMENT BLOCK!
        /// Otherwise automatic build will try to compile it again.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        private void Sequence_PerformUpDownload_Impl_C1BA4F72(SequenceContext context)
        {
            // Every local is declared up front with a default value so that the save block at
            // PostCall0 and the restore block below treat them as one fixed frame; the declaration
            // order is the push order.
            System.Boolean errorEncountered = false;
            PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs postHookArgs = default(PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs);
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] deviceDataObjects = null;
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase fileDataObject = null;
            BrinoLin.Infrastructure.Exceptions.CoDIAException writeDataResult = default(BrinoLin.Infrastructure.Exceptions.CoDIAException);
            System.Collections.Generic.List<PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase> touchedParameters = null;
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase writtenParameter = null;
            PrireLin.Frameworks.DataObjects.Framework.IAttribute onlineParameter = null;
            BrinoLin.Infrastructure.Localization.LocalizedString title = default(BrinoLin.Infrastructure.Localization.LocalizedString);
            BrinoLin.Infrastructure.Localization.LocalizedString message = default(BrinoLin.Infrastructure.Localization.LocalizedString);
            BrinoLin.Infrastructure.Localization.LocalizedString title1 = default(BrinoLin.Infrastructure.Localization.LocalizedString);
            BrinoLin.Infrastructure.Localization.LocalizedString message1 = default(BrinoLin.Infrastructure.Localization.LocalizedString);
            BrinoLin.Infrastructure.Localization.LocalizedString title2 = default(BrinoLin.Infrastructure.Localization.LocalizedString);
            BrinoLin.Infrastructure.Localization.LocalizedString message2 = default(BrinoLin.Infrastructure.Localization.LocalizedString);
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] GEN30 = null;
            System.Int32 GEN31 = 0;
            PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[] GEN32 = null;
            System.Int32 GEN33 = 0;
            System.Object[] RetVal = null;

            // A negative ExecutionPosition is rejected with ExecutionNotStartedException before
            // any state is touched.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 is a fresh start, so nothing is restored. Any other position is a
            // resumption, and the locals saved at PostCall0 are popped in exact reverse of their
            // push order: RetVal first, errorEncountered last. Adding, removing or reordering a
            // local means changing both blocks together, or the casts here fail.
            if (context.ExecutionPosition != 0)
            {
                RetVal = (System.Object[])(context.PopObject());
                GEN33 = (System.Int32)(context.PopObject());
                GEN32 = (PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject());
                GEN31 = (System.Int32)(context.PopObject());
                GEN30 = (PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject());
                message2 = (BrinoLin.Infrastructure.Localization.LocalizedString)(context.PopObject());
                title2 = (BrinoLin.Infrastructure.Localization.LocalizedString)(context.PopObject());
                message1 = (BrinoLin.Infrastructure.Localization.LocalizedString)(context.PopObject());
                title1 = (BrinoLin.Infrastructure.Localization.LocalizedString)(context.PopObject());
                message = (BrinoLin.Infrastructure.Localization.LocalizedString)(context.PopObject());
                title = (BrinoLin.Infrastructure.Localization.LocalizedString)(context.PopObject());
                onlineParameter = (PrireLin.Frameworks.DataObjects.Framework.IAttribute)(context.PopObject());
                writtenParameter = (PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase)(context.PopObject());
                touchedParameters = (System.Collections.Generic.List<PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase>)(context.PopObject());
                writeDataResult = (BrinoLin.Infrastructure.Exceptions.CoDIAException)(context.PopObject());
                fileDataObject = (PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase)(context.PopObject());
                deviceDataObjects = (PrireLin.Frameworks.DataObjects.Framework.IDataObjectBase[])(context.PopObject());
                postHookArgs = (PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs)(context.PopObject());
                errorEncountered = (System.Boolean)(context.PopObject());
            }


            // Jumps to the label that follows the yield where the method was suspended; the number
            // given to WaitForResponse at each call site equals the case used here, so
            // WaitForResponse(3) after the invalidation request resumes at ExecPos3.
            switch (context.ExecutionPosition)
            {
                case 0:
                    goto ExecPos0;
                case 1:
                    goto ExecPos1;
                case 2:
                    goto ExecPos2;
                case 3:
                    goto ExecPos3;
                case 4:
                    goto ExecPos4;
                case 5:
                    goto ExecPos5;
                case 6:
                    goto ExecPos6;
                case 7:
                    goto ExecPos7;
            }

            // The switch handles positions 0 to 7, so only a value above 7 reaches this check, and
            // it is rejected as already finished.
            if (context.ExecutionPosition > 7)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

        // Each ExecPos label begins with the same check, which breaks into an attached debugger
        // when ProcessAtomaticBreak returns true for this context.
        ExecPos0:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // If any member of the offline session container violates its constraints, nothing is
            // sent to the device and control goes straight to EC7, before either hook runs.
            if (!OfflineSessionDataObjectContainer.AllMembersConstraintsSatisfied)
                goto EC7;

            // errorEncountered decides at ECl0 whether the generic download-failed dialog is
            // shown.
            errorEncountered = false;

            BrinoLin.Infrastructure.Logging.Log.Info(this, "Executing pre-download hook");

            // A new HookArgs is created here and again before the post-download hook, so an
            // ErrorHandled value left by one hook is not seen when the other hook's result is
            // checked.
            postHookArgs = new UpDownloadPortBase.HookArgs();
            // Calls the virtual two-argument hook on a child context, so a subclass override runs
            // here.
            Sequence_PreDownloadHook(context.NewChild(), postHookArgs);

            // If WaitForResponse(1) returns true, control goes to PostCall0, which saves the
            // locals and returns, and a later call with position 1 lands at ExecPos1. If it
            // returns false, BreakAfterYield is set and execution continues into ExecPos1 within
            // this call.
            context.Yield();

            if (context.WaitForResponse(1))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos1:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            BrinoLin.Infrastructure.Logging.Log.Debug(this, "Pre-download hook result: " + context.ExecutionResult.ResponseCode + "");

            // A failed hook counts as an error only when it did not set ErrorHandled. For example,
            // a failed pre-download hook with ErrorHandled true skips the write, passes ECl0
            // without a dialog and reaches EC4, which records the hook's response code.
            if (!context.ExecutionResult.IsSuccessful() && !postHookArgs.ErrorHandled)
                errorEncountered = true;

            // Any pre-download failure, handled or not, skips the write to the device and the
            // post-download hook.
            if (!context.ExecutionResult.IsSuccessful())
                goto ECl0;

            BrinoLin.Infrastructure.Logging.Log.Info(this, "Executing WriteMultipleDataObjectsRequest of download");

            // The request identifier of this run is stored in ReadWriteMultipleClientReference
            // before the write request is issued with that same identifier.
            ReadWriteMultipleClientReference = context.RequestIdentifier;
            // The same array drives both the write and, at ExecPos2, the lookup of online
            // counterparts.
            deviceDataObjects = GetDataObjects();

            // The per-object names and values are only formatted when debug logging is enabled for
            // this instance.
            if (Log.IsEnabledFor.Debug(this))
            {
                Log.Debug(this, "Downloading the following data objects:");
                foreach (IDataObjectBase dataObject in deviceDataObjects)
                    Log.Debug(this, dataObject.FullQualifiedName + ": " + dataObject.VariantValue);
            }

            // All objects go to the device in one request through the main port's communication
            // server; the reply is awaited at ExecPos2.
            MainPort.ExplicitDataObjectCommunicationServer.Sequence_WriteMultipleDataObjectsRequest(context.NewChild(), context.RequestIdentifier,
               deviceDataObjects);

            context.Yield();

            if (context.WaitForResponse(2))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos2:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            BrinoLin.Infrastructure.Logging.Log.Debug(this, "WriteMultipleDataObjectsRequest result: " + context.ExecutionResult.ResponseCode + "");
            // The write result is kept in a local so that the check at ExecPos3 and the error
            // result at ExecPos5 still have it after the invalidation request has run.
            writeDataResult = context.ExecutionResult.ResponseCode;

            // This mapping and the invalidation request run before the write result is checked, so
            // the online parameters are marked invalid even when the write failed.
            touchedParameters = new List<IDataObjectBase>();
            foreach (IDataObjectBase dataObject in deviceDataObjects)
            {
                writtenParameter = dataObject;
                // Each written object is matched by BaseName against the online device model's
                // top-level tree node, and DbC.Assert checks that a counterpart was found.
                onlineParameter = MainPort.OnlineDeviceModel.ToplevelTreenode.FindDataObject(writtenParameter.BaseName);
                DbC.Assert(this, onlineParameter != null, "Unable to find corresponding online dataset object");

                // The found IAttribute is cast to IDataObjectBase; an explicit cast like this
                // throws InvalidCastException if the object does not implement that interface.
                touchedParameters.Add((IDataObjectBase)onlineParameter);
            }

            BrinoLin.Infrastructure.Logging.Log.Info(this, "Executing MonitoredParametersInvalidRequest for touched parameters");

            // The online counterparts are passed here, not the written objects; the reply is
            // awaited at ExecPos3.
            MainPort.ExplicitDataObjectCommunicationServer.Sequence_MonitoredParametersInvalidRequest(context.NewChild(), touchedParameters.ToArray());

            context.Yield();

            if (context.WaitForResponse(3))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos3:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // The stored write result is checked only at this point. A failed write goes to EC3
            // with the communication-error dialog, and the post-download hook never runs.
            if (!writeDataResult.IsSuccess())
                goto EC3;

            BrinoLin.Infrastructure.Logging.Log.Info(this, "Executing post-download hook");

            postHookArgs = new UpDownloadPortBase.HookArgs();
            Sequence_PostDownloadHook(context.NewChild(), postHookArgs);

            context.Yield();

            if (context.WaitForResponse(4))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos4:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            BrinoLin.Infrastructure.Logging.Log.Debug(this, "Post-download hook result: " + context.ExecutionResult.ResponseCode + "");

            // This uses the same ErrorHandled rule as the pre-download hook, and in both outcomes
            // control continues at ECl0.
            if (!context.ExecutionResult.IsSuccessful() && !postHookArgs.ErrorHandled)
                errorEncountered = true;

            goto ECl0;
        // EC3 is reached only after a successful pre-download hook, so errorEncountered is still
        // false on this path.
        EC3:
            title = new LocalizedString("PrireLin.BaseModules.Strings", "DownloadFailedTitle",
                "17343eb7-cae0-4cb3-8810-2434f87e4574", "Download failed",
                "Title of error message on comm error during download");

            message = new LocalizedString("PrireLin.BaseModules.Strings", "DownloadFailedMsg",
                "00000000-0003-0000-000D-000000000006", "Downloading data to device failed because of a communication error.",
                "Error message on comm error during download");

            // The dialog is requested through the main port's messaging server under this run's
            // request identifier, and the reply is awaited at ExecPos5.
            MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier, 
                new BrinoLin.BasicDataTypes.LocalizedStringValue(title),
                new BrinoLin.BasicDataTypes.LocalizedStringValue(message));

            context.Yield();

            if (context.WaitForResponse(5))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos5:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // The resumed reply is expected to be a ShowErrorMessageResponse.
            BrinoLin.Infrastructure.DesignByContract.DbC.AssertResponseType(this, context,
                typeof(MessagingClientData.ShowErrorMessageResponse));

            // Records a communication error together with the stored write result. Execution then
            // falls into ECl0, where errorEncountered is false on this path, so it moves on to
            // EC4.
            context.SetSequenceResult(new BrinoLin.Infrastructure.Exceptions.CoDIAException("Comm error during download"), writeDataResult);

        // ECl0 is the shared end of both hook outcomes and of the communication-error path. The
        // generic dialog appears only if an unhandled hook failure set errorEncountered.
        ECl0:
            if (!errorEncountered)
                goto EC4;

            title1 = new LocalizedString("PrireLin.BaseModules.Strings", "GenericDownloadErrorTitle",
                "c6966470-9a9e-4752-8ce0-b2a19039f5b9", "Download failed",
                "Title of error message if download failed without having a specific reason");

            message1 = new LocalizedString("PrireLin.BaseModules.Strings", "GenericDownloadErrorMsg",
                "00000000-0003-0000-000D-000000000007", "There has been an error during download. Download has not been finished successfully.",
                "Error message if download failed without having a specific reason");

            // Shows the generic failure dialog; the reply is awaited at ExecPos6.
            MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                new BrinoLin.BasicDataTypes.LocalizedStringValue(title1),
                new BrinoLin.BasicDataTypes.LocalizedStringValue(message1));

            context.Yield();

            if (context.WaitForResponse(6))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos6:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            BrinoLin.Infrastructure.DesignByContract.DbC.AssertResponseType(this, context,
                typeof(MessagingClientData.ShowErrorMessageResponse));

            // After the dialog is closed, a generic "Download failed" result is set before the
            // jump to EC4.
            context.SetSequenceResult(new BrinoLin.Infrastructure.Exceptions.CoDIAException("Download failed"));

            goto EC4;

        // EC7 is reached only from ExecPos0, when the dataset constraints are not satisfied; no
        // hook and no write have run by then.
        EC7:
            DumpInvalidDataObjects();

            title2 = new LocalizedString("PrireLin.BaseModules.Strings", "InvalidDatasetBeforeDownloadTitle",
                "9e73b142-78f2-43d4-8e1b-d89067a90bb5", "Data is invalid",
                "Title of error message if dataset before download AllMembersConstraintsSatisfied == false");

            message2 = new LocalizedString("PrireLin.BaseModules.Strings", "InvalidDatasetBeforeDownloadMsg",
                "00000000-0003-0000-000D-000000000008", "Data is invalid and cannot be stored into the Device.",
                "Error message if dataset before download AllMembersConstraintsSatisfied == false");

            // Shows the invalid-data dialog; the reply is awaited at ExecPos7.
            MainPort.MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                new BrinoLin.BasicDataTypes.LocalizedStringValue(title2),
                new BrinoLin.BasicDataTypes.LocalizedStringValue(message2));

            context.Yield();

            if (context.WaitForResponse(7))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos7:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            BrinoLin.Infrastructure.DesignByContract.DbC.AssertResponseType(this, context,
                typeof(MessagingClientData.ShowErrorMessageResponse));

            // Sets the invalid-dataset result and then falls through into EC4.
            context.SetSequenceResult(new BrinoLin.Infrastructure.Exceptions.CoDIAException("Cannot download invalid dataset"));

        // EC4 is the single exit for all paths. It calls SetSequenceResult with the response code
        // currently in context.ExecutionResult; on the EC3, ECl0-dialog and EC7 paths this follows
        // an earlier SetSequenceResult call.
        EC4:
            context.SetSequenceResult(context.ExecutionResult.ResponseCode);

            // Marks the sequence Finished; after this, a call with a position above 7 throws
            // ExecutionFinishedException.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;

        // Saves every local in declaration order, which mirrors the reverse pops at the top of the
        // method. ExecutionState stays Running, and the resume position is the one last passed to
        // WaitForResponse.
        PostCall0:
            context.PushObject(errorEncountered);
            context.PushObject(postHookArgs);
            context.PushObject(deviceDataObjects);
            context.PushObject(fileDataObject);
            context.PushObject(writeDataResult);
            context.PushObject(touchedParameters);
            context.PushObject(writtenParameter);
            context.PushObject(onlineParameter);
            context.PushObject(title);
            context.PushObject(message);
            context.PushObject(title1);
            context.PushObject(message1);
            context.PushObject(title2);
            context.PushObject(message2);
            context.PushObject(GEN30);
            context.PushObject(GEN31);
            context.PushObject(GEN32);
            context.PushObject(GEN33);
            context.PushObject(RetVal);

            return;
        }

        /// <summary>
        /// Proxy function for current sequence.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        [SequenceImplementationFound]
        private void Sequence_PerformUpDownload_Proxy_C1BA4F72(SequenceContext context)
        {
            System.Object[] pars = context.SequenceParameters;
            // Bridges the SequenceFunction delegate, which receives only the context, to the
            // implementation; this sequence takes no parameters.
            this.Sequence_PerformUpDownload_Impl_C1BA4F72(context);
        }

        /// <summary>
        /// Executes sequence function with specified parameters.
        /// </summary>
        protected sealed override void Sequence_PerformUpDownload(SequenceContext context)
        {
            // The proxy is wrapped as the SequenceFunction that the coroutine runtime invokes on
            // the first run and on every resumption.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_PerformUpDownload_Proxy_C1BA4F72);
            // Passing null starts a fresh SequenceContext, while a disposed context is rejected
            // with ObjectDisposedException.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            // The function is recorded in the context before ExecuteSequence runs it with an empty
            // parameter array. Since this override is sealed, subclasses change the download only
            // through the virtual hook overloads.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            System.Object[] parameters = new System.Object[] {
          };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Build by OCP Sequence Compiler 0.0.0.0
        /// <summary>
        /// Code for given sequence function was automatically built by OCP Sequence Compiler from source sequence function. DO NOT DELETE THIS COMMENT BLOCK!
        /// Otherwise automatic build will try to compile it again.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        private void Sequence_PreDownloadHook_Impl_070A09BD(SequenceContext context, UpDownloadPortBase.HookArgs args)
        {
            // A negative position is rejected here, as in the main sequence.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // No locals cross the suspension point; args is kept in SequenceParameters instead.
            if (context.ExecutionPosition != 0)
            {
            }

            // Position 1 resumes after the parameterless hook has answered, and anything above 1
            // is rejected below.
            switch (context.ExecutionPosition)
            {
                case 0:
                    goto ExecPos0;
                case 1:
                    goto ExecPos1;
            }

            if (context.ExecutionPosition > 1)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

        ExecPos0:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // ErrorHandled is cleared before the parameterless overload runs, and that overload is
            // not given args, so only an override of this two-argument overload can set the flag.
            args.ErrorHandled = false;
            // Runs the virtual parameterless hook on a child context; the reply is awaited at
            // ExecPos1.
            Sequence_PreDownloadHook(context.NewChild());

            context.Yield();

            if (context.WaitForResponse(1))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos1:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // Finishes without calling SetSequenceResult itself.
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;

        PostCall0:
            context.SequenceParameters[0] = args;

            return;
        }

        /// <summary>
        /// Proxy function for current sequence.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        [SequenceImplementationFound]
        private void Sequence_PreDownloadHook_Proxy_070A09BD(SequenceContext context)
        {
            System.Object[] pars = context.SequenceParameters;
            // Unpacks the HookArgs that the wrapper below placed at index 0 of the parameter
            // array.
            this.Sequence_PreDownloadHook_Impl_070A09BD(context, (PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs)pars[0]);
        }

        /// <summary>
        /// Pre-download hook. Override for customization. This hook is executed just before Write command to device is
        /// sent with download procedure.
        /// </summary>
        protected virtual void Sequence_PreDownloadHook(SequenceContext context, UpDownloadPortBase.HookArgs args)
        {
            // The wrapper follows the same steps as Sequence_PerformUpDownload, but it passes args
            // as the single sequence parameter.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_PreDownloadHook_Proxy_070A09BD);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            System.Object[] parameters = new System.Object[] {
          args};
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Build by OCP Sequence Compiler 0.0.0.0
        /// <summary>
        /// Code for given sequence function was automatically built by OCP Sequence Compiler from source sequence function. DO NOT DELETE THIS COMMENT BLOCK!
        /// Otherwise automatic build will try to compile it again.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        private void Sequence_PreDownloadHook_Impl_7E6EC6B5(SequenceContext context)
        {
            // This default hook never yields, so position 0 is the only valid entry point.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }

            // Any position above 0 means the hook already ran, so it is rejected as finished.
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // Reports success by default; an override can report a failure that the two-argument
            // overload's caller then evaluates.
            context.SetSequenceResult(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;
        }

        /// <summary>
        /// Proxy function for current sequence.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        [SequenceImplementationFound]
        private void Sequence_PreDownloadHook_Proxy_7E6EC6B5(SequenceContext context)
        {
            System.Object[] pars = context.SequenceParameters;
            this.Sequence_PreDownloadHook_Impl_7E6EC6B5(context);
        }

        /// <summary>
        /// Pre-download hook. Override for customization. This hook is executed just before Write command to device is
        /// sent with download procedure.
        /// </summary>
        protected virtual void Sequence_PreDownloadHook(SequenceContext context)
        {
            // Wraps the parameterless default hook in the same way, with an empty parameter array.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_PreDownloadHook_Proxy_7E6EC6B5);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            System.Object[] parameters = new System.Object[] {
           };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Build by OCP Sequence Compiler 0.0.0.0
        /// <summary>
        /// Code for given sequence function was automatically built by OCP Sequence Compiler from source sequence function. DO NOT DELETE THIS COMMENT BLOCK!
        /// Otherwise automatic build will try to compile it again.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        private void Sequence_PostDownloadHook_Impl_66E0E586(SequenceContext context, UpDownloadPortBase.HookArgs args)
        {
            // The post-download pair mirrors the pre-download pair step by step, including the
            // single resumption point at position 1.
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }

            switch (context.ExecutionPosition)
            {
                case 0:
                    goto ExecPos0;
                case 1:
                    goto ExecPos1;
            }

            if (context.ExecutionPosition > 1)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

        ExecPos0:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // ErrorHandled is cleared for the same reason as in the pre-download hook: the
            // parameterless overload cannot reach args.
            args.ErrorHandled = false;
            // Runs the virtual parameterless post-download hook on a child context; the reply is
            // awaited at ExecPos1.
            Sequence_PostDownloadHook(context.NewChild());

            context.Yield();

            if (context.WaitForResponse(1))
                goto PostCall0;

            context.BreakAfterYield = true;
        ExecPos1:
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;

        PostCall0:
            context.SequenceParameters[0] = args;

            return;
        }

        /// <summary>
        /// Proxy function for current sequence.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        [SequenceImplementationFound]
        private void Sequence_PostDownloadHook_Proxy_66E0E586(SequenceContext context)
        {
            System.Object[] pars = context.SequenceParameters;
            // Casts index 0 of SequenceParameters back to HookArgs.
            this.Sequence_PostDownloadHook_Impl_66E0E586(context, (PrireLin.Frameworks.BaseModules.UpDownloadPortBase.HookArgs)pars[0]);
        }

        /// <summary>
        /// Post-download hook. Override for customization. This hook is executed just after Write command to device is
        /// sent with download procedure.
        /// </summary>
        protected virtual void Sequence_PostDownloadHook(SequenceContext context, UpDownloadPortBase.HookArgs args)
        {
            // Passes args as the only sequence parameter, which the proxy later reads from index
            // 0.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_PostDownloadHook_Proxy_66E0E586);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            System.Object[] parameters = new System.Object[] {
          args};
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #region Build by OCP Sequence Compiler 0.0.0.0
        /// <summary>
        /// Code for given sequence function was automatically built by OCP Sequence Compiler from source sequence function. DO NOT DELETE THIS COMMENT BLOCK!
        /// Otherwise automatic build will try to compile it again.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        private void Sequence_PostDownloadHook_Impl_60B1CD20(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }

            // With no yield in this default hook, any position above 0 is rejected as finished.
            if (context.ExecutionPosition > 0)
                throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();

            // Reports success by default, so without an override the post-download step at
            // ExecPos4 sets no error.
            context.SetSequenceResult(BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);

            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;

            return;
        }

        /// <summary>
        /// Proxy function for current sequence.
        /// </summary>
        /// <param name="context">Context object of current sequence function call.</param>
        [SequenceImplementationFound]
        private void Sequence_PostDownloadHook_Proxy_60B1CD20(SequenceContext context)
        {
            System.Object[] pars = context.SequenceParameters;
            this.Sequence_PostDownloadHook_Impl_60B1CD20(context);
        }

        /// <summary>
        /// Post-download hook. Override for customization. This hook is executed just after Write command to device is
        /// sent with download procedure.
        /// </summary>
        protected virtual void Sequence_PostDownloadHook(SequenceContext context)
        {
            // Wraps the parameterless default post-download hook in the same way, with an empty
            // parameter array.
            SequenceFunction sequenceFunction = new SequenceFunction(this.Sequence_PostDownloadHook_Proxy_60B1CD20);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            System.Object[] parameters = new System.Object[] {
           };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameters);
        }
        #endregion

        #endregion
    }
}
