/*
 * Runs a device upload as a resumable sequence and registers it as the "Upload" function. Each
 * sequence has a public entry method that binds a proxy to a SequenceContext and hands it to
 * CoRoutine; the proxy calls an Impl method that re-enters at context.ExecutionPosition. The main
 * sequence runs the pre-upload hook, reads every data object from the device, runs the post-upload
 * hook, applies the offline session if the data is consistent, and finally shows a generic error
 * if a hook failed without handling it. Whenever a step waits for a child sequence or a message
 * response, Suspend stores the three locals on the context, and the Impl pops them again on
 * resume. Each hook has two overloads: the HookArgs one clears ErrorHandled and runs the
 * argument-less one, which by default reports success.
 */
using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService;
using static BrinoLin.Services.Implementation.Clients.Application.UserInteraction.MessagingService.MessagingClientData;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.BaseModules
{
    /// <summary>
    /// Upload Port Module
    /// </summary>
    public abstract class UploadPortBase : UpDownloadPortBase
    {
        /// <summary>
        /// Thrown by every entry method in this class when it is handed a context that is already
        /// disposed.
        /// </summary>
        private const string SequenceContextDisposedMessage =
            "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.";

        // Internal steps of the upload sequence that are not resume positions
        private const int StepCheckConsistency = 100;
        /// <summary>
        /// Reached after the consistency handling on every path; it shows the generic error message
        /// only when communicationError is set.
        /// </summary>
        private const int StepCheckCommunicationError = 101;
        /// <summary>
        /// No case label matches this value, so it falls to the default branch, which records the
        /// result and finishes the sequence.
        /// </summary>
        private const int StepDone = 102;

        /// <summary>
        /// Creates a new instance of UploadPortBase
        /// </summary>
        /// <param name="uploadSession">Upload Session Data Type</param>
        protected UploadPortBase(OnlineSessionBase uploadSession):base(uploadSession)
        {
        }

        /// <summary>
        /// Registers the execution functions with the function execution service
        /// </summary>
        protected internal override void InitializeInternal()
        {
            base.InitializeInternal();

            // Register Upload function
            var functionDescriptor = new FunctionDescriptor(
                "Upload",
                StartUpDownload, 
                CancelFunctionExecution);
            // The descriptor binds the name "Upload" to StartUpDownload for execution and to
            // CancelFunctionExecution for cancellation.
            FunctionExecutionServer.AddFunctionDescriptor(functionDescriptor);
        }

        /// <summary>
        /// Returns the title to be used for the progress when operating on the offline data
        /// </summary>
        /// <returns>Title to be used</returns>
        protected override LocalizedString GetProgressTitle()
        {
            // A new localized title is built on each call; only the text arguments describe it,
            // and the key is marked as fixed.
            return new LocalizedString(
                "PrireLin.BaseModules.Strings",
                "UploadProgressTitle", // Should never change
                "ed9ff140-2852-4eb2-812c-648b3b0964ac",
                "Uploading...",
                "Title shown at progress bar during operation");
        }

        #region Sequences

        /// <summary>
        /// Sequence to execute upload and handle any errors
        /// </summary>
        /// <param name="context">SequenceContext</param>
        protected sealed override void Sequence_PerformUpDownload(SequenceContext context)
        {
            // The same five steps open every entry method here: pick the proxy, create a context
            // when none is given, reject a disposed one, attach the proxy, then hand the context
            // to CoRoutine.
            var sequenceFunction = new SequenceFunction(Sequence_PerformUpDownload_Proxy);
            // A null context lets a caller start a fresh top-level run without building one.
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", SequenceContextDisposedMessage);
            // The proxy must be attached before ExecuteSequence, because CoRoutine resumes the
            // sequence through this function.
            context.ContextInformation.SequenceFunction = sequenceFunction;
            // An empty parameter array is passed because the upload sequence takes no arguments
            // besides the context.
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_PerformUpDownload_Proxy(SequenceContext context)
        {
            Sequence_PerformUpDownload_Impl(context);
        }

        /// <summary>
        /// State machine driven by the step variable; resume positions are 0 to 6, while 100, 101
        /// and 102 are internal jumps that are never stored as positions.
        /// </summary>
        private void Sequence_PerformUpDownload_Impl(SequenceContext context)
        {
            // These three locals carry state between steps, so they are saved by Suspend and
            // restored here when a step resumes.
            bool communicationError = false;
            HookArgs args = null;
            IDataObjectBase[] result = null;

            // A negative position means the context was never started.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 is a fresh start with nothing saved; any other position is a resume after
            // Suspend pushed communicationError, args and result.
            if (context.ExecutionPosition != 0)
            {
                // Pops happen in reverse of the push order in Suspend: data objects first, then
                // hook arguments, then the error flag.
                result = (IDataObjectBase[])context.PopObject();
                args = (HookArgs)context.PopObject();
                communicationError = (bool)context.PopObject();
            }
            // Suspend is only called with positions 1 to 6, so anything higher means the sequence
            // already finished.
            if (context.ExecutionPosition > 6) throw new ExecutionFinishedException();

            int step = context.ExecutionPosition;
            // The loop lets a step fall through to the next one inline when Suspend reports that
            // no wait is needed; it is left only by a suspend return or by the default branch.
            while (true)
            {
                switch (step)
                {
                    case 0:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        // The flag is cleared on a fresh start; it is set only when a hook fails
                        // and the hook did not mark the error as handled.
                        communicationError = false;
                        // Perform pre-upload action
                        Log.Info(this, "Executing pre-upload hook");
                        // A new HookArgs is created for each hook, so ErrorHandled from the
                        // pre-upload hook cannot leak into the post-upload check.
                        args = new HookArgs();
                        Sequence_PreUploadHook(context.NewChild(), args);
                        // Resumes at position 1 when the pre-upload hook child has to be waited
                        // for.
                        if (Suspend(context, 1, communicationError, args, result)) return;
                        step = 1;
                        break;
                    }
                    case 1:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        Log.Debug(this, "Pre-upload hook result: " + context.ExecutionResult.ResponseCode);
                        // Example: the hook fails and ErrorHandled is false, so the flag is set
                        // and position 101 later shows the generic "Upload failed" message; if the
                        // hook had set ErrorHandled, only the failed sequence result remains.
                        if (!context.ExecutionResult.IsSuccessful() && !args.ErrorHandled)
                        {
                            communicationError = true;
                        }

                        // Execute upload only if the pre-upload action has been successful
                        if (!context.ExecutionResult.IsSuccessful())
                        {
                            // A failed pre-upload hook skips the device read and goes straight to
                            // the consistency step, which sees the failed result and records
                            // "Upload failed".
                            step = StepCheckConsistency;
                            break;
                        }

                        Log.Info(this, "Executing ReadMultipleDataObjectsRequest of upload");
                        // Execute "Read everything" at the Device Module
                        ReadWriteMultipleClientReference = context.RequestIdentifier;
                        // The list of objects to read is kept in result so the debug log in step 2
                        // can print each value once the read is done.
                        result = GetDataObjects();
                        // The read runs as a child sequence of this context under the same request
                        // identifier.
                        DirectExplicitDataObjectCommunicationServer.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), context.RequestIdentifier, result);
                        if (Suspend(context, 2, communicationError, args, result)) return;
                        step = 2;
                        break;
                    }
                    case 2:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        Log.Debug(this, "ReadMultipleDataObjectsRequest result: " + context.ExecutionResult.ResponseCode);
                        // Only a successful read moves on to the post-upload hook; a failed read
                        // shows the communication error message instead.
                        if (context.ExecutionResult.IsSuccessful())
                        {
                            // The per-object loop runs only when debug logging is on, so values
                            // are not formatted otherwise.
                            if (Log.IsEnabledFor.Debug(this))
                            {
                                Log.Debug(this, "Done uploading the following data objects:");
                                foreach (var dataObject in result)
                                {
                                    Log.Debug(this, dataObject.FullQualifiedName+": "+dataObject.VariantValue);
                                }
                            }
                            Log.Info(this, "Executing post-upload hook");
                            args = new HookArgs();
                            Sequence_PostUploadHook(context.NewChild(), args);
                            // Resumes at position 3 to evaluate the post-upload hook result.
                            if (Suspend(context, 3, communicationError, args, result)) return;
                            step = 3;
                            break;
                        }

                        // Comm error while reading, show message
                        var title = new LocalizedString(
                            "PrireLin.BaseModules.Strings",
                            "UploadCommErrorTitle",
                            "ede56363-fab4-422f-843b-c8d83c321950",
                            "Communication error",
                            "Title of error message if upload failed because of comm error");
                        var message = new LocalizedString(
                            "PrireLin.BaseModules.Strings",
                            "UploadCommError",
                            "00000000-0003-0000-000D-000000000009",
                            "Upload failed: Communication error while uploading",
                            "Message shown when upload fails because of comm error");
                        // The message is sent as a request tied to this sequence; its response is
                        // awaited at position 4.
                        MainPort.MessagingServer.ShowErrorMessageRequest(
                            context.RequestIdentifier,
                            new LocalizedStringValue(title),
                            new LocalizedStringValue(message));
                        // Resumes at position 4 once the user-facing error request has been
                        // answered.
                        if (Suspend(context, 4, communicationError, args, result)) return;
                        step = 4;
                        break;
                    }
                    case 3:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        Log.Debug(this, "Post-upload hook result: " + context.ExecutionResult.ResponseCode);
                        // Same rule as after the pre-upload hook: an unhandled hook failure sets
                        // the flag for the generic message at step 101.
                        if (!context.ExecutionResult.IsSuccessful() && !args.ErrorHandled)
                        {
                            communicationError = true;
                        }
                        // The upload already succeeded at this point, so the consistency step
                        // decides whether the session is applied.
                        step = StepCheckConsistency;
                        break;
                    }
                    case 4:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        // Asserts that the response being resumed on is the answer to the message
                        // request sent in step 2.
                        DbC.AssertResponseType(this, context, typeof(ShowErrorMessageResponse));
                        // Records the communication failure as the sequence result, with the
                        // current response code attached.
                        context.SetSequenceResult(new CoDIAException("Comm error during upload", context.ExecutionResult.ResponseCode));
                        step = StepCheckConsistency;
                        break;
                    }
                    // Checks the latest execution result; on success the uploaded data is checked
                    // against every member constraint before it is applied.
                    case StepCheckConsistency:
                    {
                        // Check DataConsistency, which can only be false if application developer
                        // violates "AllConstraintsSatisfied == yes" rule
                        if (context.ExecutionResult.IsSuccessful())
                        {
                            // The offline session is applied only when every member constraint is
                            // satisfied; otherwise the invalid objects are dumped and an error is
                            // shown.
                            if (OfflineSessionDataObjectContainer.AllMembersConstraintsSatisfied)
                            {
                                Log.Info(this, "Upload successful. Applying session.");
                                // The session manager is unfrozen first and then applied, in this
                                // order.
                                OfflineSessionManager.SessionManager.Unfreeze();
                                OfflineSessionManager.SessionManager.Apply();
                                // After a successful apply the flow still passes through step 101,
                                // so a post-upload hook failure that was not handled is still
                                // reported.
                                step = StepCheckCommunicationError;
                                break;
                            }

                            // Runs only on the invalid-data path, before the error message request
                            // is sent.
                            DumpInvalidDataObjects();
                            var title = new LocalizedString(
                                "PrireLin.BaseModules.Strings",
                                "InvalidDatasetWasUploadedTitle",
                                "28d317bd-6f36-4fd1-a3a0-2c1b14f7851c",
                                 "Uploaded data is invalid",
                                 "Title of error message if uploaded dataset AllMembersConstraintsSatisfied == false");
                            var message = new LocalizedString(
                                "PrireLin.BaseModules.Strings",
                                "InvalidDatasetWasUploadedMsg",
                                "00000000-0003-0000-000D-000000000005",
                                "Data uploaded from device is invalid and cannot be stored into the Offline Dataset.",
                                "Error message if uploaded dataset AllMembersConstraintsSatisfied == false");
                            MainPort.MessagingServer.ShowErrorMessageRequest(
                                context.RequestIdentifier,
                                new LocalizedStringValue(title),
                                new LocalizedStringValue(message));
                            // Resumes at position 5 after the invalid-data message has been
                            // answered.
                            if (Suspend(context, 5, communicationError, args, result)) return;
                            step = 5;
                            break;
                        }

                        // "Upload failed" message
                        context.SetSequenceResult(new CoDIAException("Upload failed", context.ExecutionResult.ResponseCode));
                        step = StepCheckCommunicationError;
                        break;
                    }
                    case 5:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        // Asserts that the resumed response answers the invalid-data message
                        // request.
                        DbC.AssertResponseType(this, context, typeof(ShowErrorMessageResponse));
                        // No response code is passed here, unlike the communication error at
                        // position 4.
                        context.SetSequenceResult(new CoDIAException("Invalid dataset was uploaded"));
                        step = StepCheckCommunicationError;
                        break;
                    }
                    // Last check before finishing; every path through the sequence reaches it.
                    case StepCheckCommunicationError:
                    {
                        // Handle any error on the way
                        if (communicationError)
                        {
                            // Unknown (communication) error, show error message
                            var title = new LocalizedString(
                                "PrireLin.BaseModules.Strings",
                                "GenericUploadErrorTitle",
                                "51af02f8-6e87-4edd-a6ba-55adce790a51",
                                "Upload failed",
                                "Title of error message if upload failed without having a specific reason");
                            var message = new LocalizedString(
                                "PrireLin.BaseModules.Strings",
                                "GenericUploadErrorMsg",
                                "00000000-0003-0000-000D-000000000004",
                                "There has been an error during upload. Upload has not been finished successfully.",
                                "Error message if upload failed without having a specific reason");
                            // The generic message is shown only when a hook failed and
                            // ErrorHandled was false.
                            MainPort.MessagingServer.ShowErrorMessageRequest(
                                context.RequestIdentifier,
                                new LocalizedStringValue(title),
                                new LocalizedStringValue(message));
                            // Resumes at position 6, the highest resume position accepted by the
                            // guard at the top.
                            if (Suspend(context, 6, communicationError, args, result)) return;
                            step = 6;
                            break;
                        }
                        step = StepDone;
                        break;
                    }
                    case 6:
                    {
                        BreakOnAutomaticBreakpoint(context);
                        // Asserts that the resumed response answers the generic error message
                        // request.
                        DbC.AssertResponseType(this, context, typeof(ShowErrorMessageResponse));
                        context.SetSequenceResult(new CoDIAException("Upload failed"));
                        step = StepDone;
                        break;
                    }
                    // Reached by StepDone and by any step value without a case.
                    default:
                    {
                        // Sequence done, set result
                        context.SetSequenceResult(context.ExecutionResult.ResponseCode);
                        // Marking the context Finished ends the run; a later resume with a
                        // position above 6 throws ExecutionFinishedException.
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the sequence and stores its state if it has to wait for a response
        /// </summary>
        /// <returns>True if the sequence has to wait and will be resumed at the given position</returns>
        private static bool Suspend(SequenceContext context, int position, bool communicationError, HookArgs args, IDataObjectBase[] dataObjects)
        {
            // Yields first so the context can tell whether a response is outstanding for this
            // position.
            context.Yield();
            // When a wait is needed, the locals are pushed so that the Impl, on resume, can pop
            // them in reverse order.
            if (context.WaitForResponse(position))
            {
                context.PushObject(communicationError);
                context.PushObject(args);
                context.PushObject(dataObjects);
                // True makes the caller return at once; the sequence later re-enters at the given
                // position.
                return true;
            }
            // No wait is needed, so the caller goes on to the next step inline in the same call.
            context.BreakAfterYield = true;
            return false;
        }

        /// <summary>
        /// Called at the start of each resumable step and at the start of each hook body.
        /// </summary>
        private static void BreakOnAutomaticBreakpoint(SequenceContext context)
        {
            // Pauses an attached debugger only when the automatic breakpoint diagnostic returns
            // true for this context.
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        }

        /// <summary>
        /// Pre upload hook
        /// 
        /// This implementation does nothing.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        protected virtual void Sequence_PreUploadHook(SequenceContext context, HookArgs args)
        {
            // Entry for the HookArgs overload; args is passed as the single sequence parameter so
            // the proxy can unpack it.
            var sequenceFunction = new SequenceFunction(Sequence_PreUploadHookWithArgs_Proxy);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", SequenceContextDisposedMessage);
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { args });
        }

        [SequenceImplementationFound]
        private void Sequence_PreUploadHookWithArgs_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The cast relies on the entry method having put a HookArgs at index 0.
            Sequence_PreUploadHookWithArgs_Impl(context, (HookArgs)parameters[0]);
        }

        /// <summary>
        /// Position 0 runs the argument-less hook as a child and may suspend; position 1 only
        /// finishes.
        /// </summary>
        private void Sequence_PreUploadHookWithArgs_Impl(SequenceContext context, HookArgs args)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            // Position 0 starts the work; position 1 resumes after the child hook; anything above
            // 1 is already finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                BreakOnAutomaticBreakpoint(context);
                // ErrorHandled is cleared before the hook runs so a stale value cannot hide a
                // failure from step 1 of the upload sequence.
                args.ErrorHandled = false;
                // Delegates to the argument-less overload, so a subclass can override either one;
                // overriding this overload replaces the ErrorHandled reset as well.
                Sequence_PreUploadHook(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // The args object is written back into the parameters so the proxy can pass it
                    // again when the sequence resumes at position 1.
                    context.SequenceParameters[0] = args;
                    return;
                }
                // The child finished without a wait, so execution drops through to finishing in
                // the same call.
                context.BreakAfterYield = true;
            }
            BreakOnAutomaticBreakpoint(context);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Pre upload hook
        /// 
        /// This implementation does nothing.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        protected virtual void Sequence_PreUploadHook(SequenceContext context)
        {
            var sequenceFunction = new SequenceFunction(Sequence_PreUploadHook_Proxy);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", SequenceContextDisposedMessage);
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_PreUploadHook_Proxy(SequenceContext context)
        {
            Sequence_PreUploadHook_Impl(context);
        }

        /// <summary>
        /// Default hook body: it reports success without waiting, so only position 0 is valid.
        /// </summary>
        private void Sequence_PreUploadHook_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
            BreakOnAutomaticBreakpoint(context);
            // Success here lets step 1 of the upload sequence go on to the device read.
            context.SetSequenceResult(CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Called after performing an upload
        /// 
        /// This implementation does nothing.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        protected virtual void Sequence_PostUploadHook(SequenceContext context, HookArgs args)
        {
            // Entry for the post-upload HookArgs overload; it works like the pre-upload one, with
            // args passed as the single parameter.
            var sequenceFunction = new SequenceFunction(Sequence_PostUploadHookWithArgs_Proxy);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", SequenceContextDisposedMessage);
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[] { args });
        }

        [SequenceImplementationFound]
        private void Sequence_PostUploadHookWithArgs_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            // The cast relies on the entry method having put a HookArgs at index 0.
            Sequence_PostUploadHookWithArgs_Impl(context, (HookArgs)parameters[0]);
        }

        /// <summary>
        /// Mirrors the pre-upload wrapper: it clears ErrorHandled, runs the argument-less hook as a
        /// child, and finishes at position 1.
        /// </summary>
        private void Sequence_PostUploadHookWithArgs_Impl(SequenceContext context, HookArgs args)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                BreakOnAutomaticBreakpoint(context);
                // ErrorHandled is cleared so step 3 of the upload sequence sees only what this
                // hook run sets.
                args.ErrorHandled = false;
                Sequence_PostUploadHook(context.NewChild());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    // The args object is written back into the parameters so it is available when
                    // the sequence resumes.
                    context.SequenceParameters[0] = args;
                    return;
                }
                context.BreakAfterYield = true;
            }
            BreakOnAutomaticBreakpoint(context);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Called after performing an upload
        /// 
        /// This implementation does nothing.
        /// </summary>
        /// <param name="context">SequenceContext</param>
        protected virtual void Sequence_PostUploadHook(SequenceContext context)
        {
            var sequenceFunction = new SequenceFunction(Sequence_PostUploadHook_Proxy);
            if (context == null) context = new SequenceContext();
            if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", SequenceContextDisposedMessage);
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_PostUploadHook_Proxy(SequenceContext context)
        {
            Sequence_PostUploadHook_Impl(context);
        }

        /// <summary>
        /// Default post-upload body: it reports success at once, so step 3 never sets the
        /// communication error flag.
        /// </summary>
        private void Sequence_PostUploadHook_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 0) throw new ExecutionFinishedException();
            BreakOnAutomaticBreakpoint(context);
            // Success here leaves communicationError untouched in step 3, so the flow goes on to
            // the consistency check.
            context.SetSequenceResult(CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        #endregion
    }
}
