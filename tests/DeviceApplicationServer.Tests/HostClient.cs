/*
 * Records every response the device application server sends to the host as one text line, and
 * lets test code block until a line with a given prefix appears. The add methods append under a
 * lock on the list and pulse its waiters. WaitFor sleeps on the same monitor until a match appears
 * or 30 seconds pass. Persistent data from GetPersistentDataResponse is also kept in fields for
 * the test to inspect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationLifetimeService;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;

namespace DeviceApplicationServer.Tests
{
    // The host's side of the device application server: it notes each response the server sends.
    internal sealed class HostClient : ServiceBase, IApplicationLifetimeClient
    {
        /// <summary>
        /// Lines are never removed, so every response stays available to later waits.
        /// </summary>
        private readonly List<string> _responses = new List<string>();

        private void add(string text)
        {
            lock (_responses)
            {
                _responses.Add(text);
                // PulseAll wakes every thread blocked in WaitFor so that each one checks the new
                // line.
                Monitor.PulseAll(_responses);
            }
        }

        private void add(string name, int requestId, CoDIAException result)
        {
            // A request id of 3 gives, for example, "Initialize 3 ok", or "Initialize 3 failed: "
            // followed by the result text.
            add(name + " " + requestId + (result.IsSuccess() ? " ok" : " failed: " + result));
        }

        /// <summary>
        /// Waits until a response starting with the given text has come, and returns it.
        /// </summary>
        public string WaitFor(string start)
        {
            // The deadline is computed once, so repeated wake-ups do not extend the total wait
            // beyond 30 seconds.
            DateTime end = DateTime.Now.AddSeconds(30);
            lock (_responses)
                while (true)
                {
                    // The search uses ordinal StartsWith over the whole list and returns the
                    // earliest match. A prefix such as "Initialize 1" therefore does not match
                    // "InitializeApplication 1".
                    string found = _responses.Find(r => r.StartsWith(start, StringComparison.Ordinal));
                    if (found != null)
                        return found;
                    TimeSpan left = end - DateTime.Now;
                    // On timeout the method returns a text listing every response so far, rather
                    // than throwing.
                    if (left <= TimeSpan.Zero)
                        return "no response " + start + "; got: " + string.Join(" | ", _responses);
                    // Monitor.Wait releases the lock while it sleeps, so add can run. The loop
                    // checks the list again after every pulse or timeout.
                    Monitor.Wait(_responses, left);
                }
        }

        public void GetControlFactoryResponse(int requestId, CoDIAException result, IControlFactory factory) { add("GetControlFactory", requestId, result); }
        public void InitializeResponse(int requestId, CoDIAException result) { add("Initialize", requestId, result); }
        public void InitializeApplicationResponse(int requestId, CoDIAException result) { add("InitializeApplication", requestId, result); }
        public void ReleaseApplicationResponse(int requestId, CoDIAException result) { add("ReleaseApplication", requestId, result); }
        public void SetDefaultDataResponse(int requestId, CoDIAException result) { add("SetDefaultData", requestId, result); }
        public void GetPersistentDataResponse(int requestId, CoDIAException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat)
        {
            // The fields are filled before the line is added, so a thread woken by that line
            // already sees the data.
            PersistentData = data;
            PersistentDataVersion = dataEncodingVersion;
            PersistentDataFormat = dataEncodingFormat;
            add("GetPersistentData", requestId, result);
        }

        public byte[] PersistentData;
        public int PersistentDataVersion;
        public int PersistentDataFormat;
        public void SetPersistentDataResponse(int requestId, CoDIAException result) { add("SetPersistentData", requestId, result); }
        /// <summary>
        /// Dirty notifications are not recorded.
        /// </summary>
        public void DirtyNotification(string additionalInfo) { }
        public void FatalErrorNotification(string moduleId, CoDIAException fatalError) { add("FatalError " + moduleId + ": " + fatalError); }
    }
}
