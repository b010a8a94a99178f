namespace BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types
{
	
	/// <summary>
	/// Data object to transfer to com client on method calls like 
	/// ISignalManager.SignalEvent or IEventHandler.HandleEvent
	/// </summary>
	[System.Serializable]
	public sealed class NestedHandleObject
	{
		/// <summary>
		/// Identifies the incoming call that a nested call belongs to; it cannot change after
		/// construction.
		/// </summary>
		public readonly int IncomingCallIdentifier;

		public NestedHandleObject(int incomingCallIdentifier)
		{
			this.IncomingCallIdentifier = incomingCallIdentifier;
		}

		public override string ToString()
		{
			return "NestedHandleObject (" + this.IncomingCallIdentifier + ")";
		}
	}
}
