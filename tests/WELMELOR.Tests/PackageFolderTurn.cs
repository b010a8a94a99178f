using System;
using System.IO;
using System.Threading;

namespace WELMELOR.Tests
{
    /// <summary>
    /// The machine's FDT 3 package folder (CommonApplicationData\QuaneVel Consortium e.V\FDT3Package), which each start of
    /// the device object reads and records its packages in (the frame's start too): test runs side by side take turns
    /// with it while they put packages there or start the device object (a lock on a file of their own; Mono's file locks
    /// hold between processes). Turns taken inside a turn of the same process share it.
    /// </summary>
    internal sealed class PackageFolderTurn : IDisposable
    {
        private static readonly object s_Holders = new object();
        private static FileStream s_File;
        private static int s_Count;
        private bool m_Disposed;

        internal PackageFolderTurn()
        {
            lock (s_Holders)
            {
                if (s_Count++ == 0)
                {
                    s_File = new FileStream(Path.Combine(Path.GetTempPath(), "QuaneVel.Tests.FDT3Package.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    while (true)
                    {
                        try
                        {
                            s_File.Lock(0, 1);
                            return;
                        }
                        catch (IOException)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (s_Holders)
            {
                if (!m_Disposed && --s_Count == 0)
                {
                    s_File.Dispose();
                    s_File = null;
                }
                m_Disposed = true;
            }
        }
    }
}
