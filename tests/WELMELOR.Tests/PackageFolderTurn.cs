using System;
using System.IO;
using System.Threading;

namespace WELMELOR.Tests
{
    /// <summary>
    /// The machine's FDT 3 package folder (CommonApplicationData\QuaneVel Consortium e.V\FDT3Package), which each start of
    /// the device object with FDT 3 support reads and records its packages in (the frame's start too): test runs side by
    /// side take turns with it while they put packages there or start the device object (a lock on a file of their own;
    /// Mono's file locks hold between processes). One turn at a time in a process.
    /// </summary>
    internal sealed class PackageFolderTurn : IDisposable
    {
        private readonly FileStream m_File = new FileStream(Path.Combine(Path.GetTempPath(), "QuaneVel.Tests.FDT3Package.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);

        internal PackageFolderTurn()
        {
            while (true)
            {
                try
                {
                    m_File.Lock(0, 1);
                    return;
                }
                catch (IOException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            m_File.Dispose();
        }
    }
}
