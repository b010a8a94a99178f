/*
 * Holds the bookkeeping for one function run: its internal handle, the handle that requested it,
 * whether it was triggered externally, a named co-routine mutex, and settable port, closing and
 * sequence-identifier values. GUIFunctionParameters adds a sequence identifier to function
 * parameters and puts it into the hash data. The one-argument constructor makes the internal
 * handle the requester as well. The two-argument constructor chains to it, then replaces the
 * requester with an external handle and marks the run as externally triggered.
 */
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using System.Collections;
using System;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.FunctionManager
{
    [Serializable]
    internal class GUIFunctionParameters : FunctionParameters
    {
        public readonly int SequenceIdentifier;

        public
        GUIFunctionParameters(
            int sequenceIdentifier)
        {
            SequenceIdentifier = sequenceIdentifier;
        }

        /// <summary>
        /// Puts the sequence identifier into the custom hash fields, so it is part of the hash data
        /// for these parameters.
        /// </summary>
        protected override void
        OnGetHashData(
            ArrayList customHashFields)
        {
            customHashFields.Add(SequenceIdentifier);
        }
    };

    internal class FunctionInstance
    {
        public readonly
        FunctionInstanceHandle           RequestingHandle;

        public readonly
        FdtFunctionInstanceHandle InternalHandle;
        public readonly
        bool                             IsExternallyTriggeredFunction;

        public readonly
        CoRoutineMutex                   Mutex;

        private
        int                              _portIdentifier;

        private
        bool                             _isClosing;
        private
        int                              _closeSequenceIdentifier;
        private
        int                              _functionFinishedSequenceIdentifier;

        public
        int
        PortIdentifier
        {
            get { return _portIdentifier; }
            set { _portIdentifier = value; }
        }

        public
        bool
        IsClosing
        {
            get { return _isClosing; }
            set { _isClosing = value; }
        }

        public
        int
        CloseSequenceIdentifier
        {
            get { return _closeSequenceIdentifier; }
            set { _closeSequenceIdentifier = value; }
        }

        public
        int
        FunctionFinishedSequenceIdentifier
        {
            get { return _functionFinishedSequenceIdentifier; }
            set { _functionFinishedSequenceIdentifier = value; }
        }

        public
        FunctionInstance(
            FdtFunctionInstanceHandle internalHandle)
        {
            DbC.RequireParameterNotNull(this, internalHandle);

            InternalHandle                 = internalHandle;

            // Defaults for an internally triggered run, in which the requester is the internal
            // handle itself.
            RequestingHandle               = internalHandle;
            IsExternallyTriggeredFunction  = false;

            // The mutex name carries the invoke id, so an invoke id of 7 gives the name
            // FunctionMutex-7.
            Mutex                          = new CoRoutineMutex(
                                                            "FunctionMutex-" + internalHandle.InvokeId);
        }

        public
        FunctionInstance(
            FdtFunctionInstanceHandle internalHandle,
            FunctionInstanceHandle externalHandle)
            : this(internalHandle)
        {
            // This body runs after the chained constructor, so the external handle overwrites the
            // defaults set there. The readonly fields can still be assigned because this is a
            // constructor.
            DbC.RequireParameterNotNull(this, externalHandle);

            RequestingHandle = externalHandle;
            IsExternallyTriggeredFunction = true;
        }

        public
        override
        string
        ToString()
        {
            // The sequence identifiers are left out of the text.
            return "FunctionInstance(InternalHandle=" + InternalHandle + ", RequestingHandle=" + RequestingHandle + ", PortIdentifier=" + _portIdentifier + ", IsClosing=" + _isClosing + ")";
        }
    };

} // Namespace
