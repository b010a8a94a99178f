using System.Linq;
using System.Threading;
using PWBaseAddin.BaseClasses;
using PWID.Interfaces;

namespace PWBaseAddin.TopologyScan.Classes.Actions
{
	/// <summary>
	/// What the scan's project actions share: the address and tag that the scan read from a device are set on the
	/// project node that stands for it now, and an action can be run to its end on the calling thread.
	/// </summary>
	public static class clsActionScanHelper
	{
		/// <summary>
		/// Sets the scanned address (through the parent, IQuaneVelProjectNode.SetChildAddress: the FDT address of
		/// the identification when it has one, else its address value) and the scanned tag on the new node.
		/// </summary>
		public static void SetScanData(IQuaneVelProjectNode parent, IQuaneVelProjectNode newdevice, clsSemanticIdList idlist)
		{
			if (newdevice == null || idlist == null)
			{
				return;
			}
			if (parent != null)
			{
				object address = (object)idlist.DeviceAddress ?? idlist.GetItem(enumSemanticId.IdAddress)?.Value;
				if (address != null && address as string != "")
				{
					parent.EndSetChildAddress(parent.BeginSetChildAddress(newdevice.Id, address, null, null));
				}
			}
			string tag = idlist.GetItem(enumSemanticId.IdDeviceTag)?.Value;
			if (!string.IsNullOrEmpty(tag))
			{
				newdevice.EndSetTagname(newdevice.BeginSetTagname(IxmeLix5.clsGuid.GetGuid(false), tag, null, null));
			}
		}

		/// <summary>
		/// Where a DTM for a found device goes below the parent project node: PWDO adds a device below a channel, so
		/// the channel whose scan found the device, else the parent's channel that carries a protocol the catalogue
		/// node requires (else the parent).
		/// </summary>
		public static IQuaneVelProjectNode GetChannel(clsTopologyNode node, IQuaneVelProjectNode parent, IQuaneVelCatalogueNode cataloguenode)
		{
			return node?.Channel ?? parent?.Children.FirstOrDefault(c => c.CatalogueObject != null && c.CatalogueObject.SupportedProtocols.Any(p => cataloguenode.RequiredProtocols.Any(r => r.Id == p.Id))) ?? parent;
		}

		/// <summary>Starts the action and waits for its end; true when it finished well.</summary>
		public static bool RunAction(this clsBaseAction action)
		{
			using (var done = new ManualResetEvent(false))
			{
				clsBaseAction.DelgateStateChangedEvent handler = (sender, state) =>
				{
					if (state != enumActionState.Running && state != enumActionState.Waiting)
					{
						done.Set();
					}
				};
				action.StateChanged += handler;
				try
				{
					if (!action.StartAction())
					{
						return false;
					}
					done.WaitOne();
				}
				finally
				{
					action.StateChanged -= handler;
				}
			}
			return action.State == enumActionState.FinishedOk;
		}
	}
}
