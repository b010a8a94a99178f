/*
 * Creates one service object per port when constructed and exposes each through a read-only field.
 * Dispose releases six of these objects, in a fixed order, under a lock, and only on the first
 * call.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
	/// <summary>
	/// Kapselt Dienstschnittstellen.
	/// </summary>
	internal sealed class MainPortServices : IDisposable
	{
		/// <summary>
		/// Each field is assigned once in the constructor and never reassigned, so callers can hold
		/// these references for the object's lifetime.
		/// </summary>
		internal readonly FunctionManagmentPortServices FunctionManagmentPort;
		internal readonly UploadDownloadPortServices UploadDownloadPort;
		internal readonly FDTTopologyEventsPortServices FDTTopologyEventsPort;
		internal readonly FDTChildCommunicationPortServices FDTChildCommunicationPort;
		internal readonly FDTParentCommunicationPortServices FDTParentCommunicationPort;
		internal readonly DirectExecutionPortServices DirectExecutionPort;
		internal readonly FdtAdapterPortServices FdtAdapterPort;
		internal readonly FdtAdapterDataSetPortServices FdtAdapterDataSetPort;
		internal readonly Fdt121ScanningPortServices Fdt121ScanningPort;

		/// <summary>
		/// Stays false until the first Dispose completes, so a second call leaves the port objects
		/// alone.
		/// </summary>
		private bool _Disposed;

		public MainPortServices()
		{
			FunctionManagmentPort = new FunctionManagmentPortServices();
			UploadDownloadPort = new UploadDownloadPortServices();
			FDTTopologyEventsPort = new FDTTopologyEventsPortServices();
			FDTChildCommunicationPort = new FDTChildCommunicationPortServices();
			FDTParentCommunicationPort = new FDTParentCommunicationPortServices();
			DirectExecutionPort = new DirectExecutionPortServices();
			FdtAdapterPort = new FdtAdapterPortServices();
			FdtAdapterDataSetPort = new FdtAdapterDataSetPortServices();
			Fdt121ScanningPort = new Fdt121ScanningPortServices();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose( bool disposing )
		{
			// Locking on this lets the check and the setting of _Disposed happen as one step when
			// two threads dispose at once.
			lock (this)
			{
				if ((disposing) && (_Disposed == false))
				{
					FDTChildCommunicationPort.Dispose();
					FDTParentCommunicationPort.Dispose();
					FDTTopologyEventsPort.Dispose();
					FunctionManagmentPort.Dispose();
					DirectExecutionPort.Dispose();
					Fdt121ScanningPort.Dispose();
				}
				// Set whether or not disposing is true.
				_Disposed = true;
			}
		}
	}
}
