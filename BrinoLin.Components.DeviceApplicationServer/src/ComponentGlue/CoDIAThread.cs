/*
 * Runs one background worker thread per instance, and that thread drains a single method-call
 * queue. The constructor names and starts the thread. ThreadLoop marks the thread through the
 * named data slot that IsCoDIAThread checks, stores the queue in TLSAssignedQueue, and then calls
 * DequeueAndCallOne until the queue reports closed. ThreadShutdown closes the queue, and the loop
 * ends at its next IsClosed check.
 */
using System;
using System.Threading;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;

namespace BrinoLin.Components.DeviceApplicationServer.ComponentGlue
{
    public class CoDIAThread
    {
        internal static readonly LocalDataStoreSlot TLSAssignedQueue = Thread.AllocateDataSlot();
        internal static readonly LocalDataStoreSlot TLSCurrentModule = Thread.AllocateDataSlot();

        public static bool IsCoDIAThread()
        {
            LocalDataStoreSlot id = Thread.GetNamedDataSlot("PrireLin.PrireLinThreadMarker");
            object isCodiaThread = Thread.GetData(id);

            return (isCodiaThread != null);
        }

        private static int _s_InstanceCounter;
        private readonly int _InstanceNo;
        private readonly string _DeviceTypeInstance;
        private readonly Thread _Thread;
        private readonly IMethodCallQueue _Queue;

        public CoDIAThread(IMethodCallQueue Queue, string ThreadNameHint, string DeviceTypeInstance)
        {
            _Queue = Queue;
            _DeviceTypeInstance = DeviceTypeInstance;
            _InstanceNo = _s_InstanceCounter++;
            _Thread = new Thread(ThreadLoop);
            // Example: instance 3 with device instance Dev and hint Io gives CoDIA_3_Dev_Io, and a
            // null hint gives CoDIA_3_Dev.
            ThreadNameHint = ((object)ThreadNameHint != null) ? ("_" + ThreadNameHint) : "";
            _Thread.Name = "CoDIA_" + _InstanceNo + "_" + _DeviceTypeInstance + ThreadNameHint;
            _Thread.IsBackground = true;
            // Start comes last because ThreadLoop reads _Queue and _Thread.Name as soon as it
            // runs.
            _Thread.Start();
        }

        internal IMethodCallQueue GetQueue() { return _Queue; }

        public void ThreadShutdown()
        {
            if (!_Queue.IsClosed())
            {
                _Queue.Close();
            }
            int td1 = Thread.CurrentThread.GetHashCode();
            int td2 = _Thread.GetHashCode();
        }

        private void ThreadLoop()
        {
            LocalDataStoreSlot id = Thread.GetNamedDataSlot("PrireLin.PrireLinThreadMarker");
            Thread.SetData(id, _Thread.Name);
            Thread.SetData(TLSAssignedQueue, _Queue);
            while (!_Queue.IsClosed())
            {
                try
                {
                    _Queue.DequeueAndCallOne();
                }
                catch (Exception)
                {
                    // A failing call resets the queue and the loop goes on, so a single exception
                    // does not end the worker.
                    _Queue.Reset();
                }
            }
        }
    }
}
