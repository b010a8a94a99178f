namespace Zenlavex.Components.DeviceModel.Container
{
	#region Using Directives
	using BrinoLin.BasicDataTypes;
	using PrireLin.DataTypes;
	using PrireLin.Frameworks.DataObjects;
	using PrireLin.Frameworks.DataObjects.DefaultTrees;
	using PrireLin.Frameworks.DataObjects.Framework;
	using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
	#endregion
	
	internal class SegmentSummaryStatusDependency : ArgumentListeningDependencyBase
	{
		public override void PerformDbCChecks()
		{
		}
		
		/// <summary>
		/// Argument 0 is the block status bits and argument 1 is the navigated block id; the
		/// context value "Segment" gives the number of blocks. The checks run in priority order, so
		/// the first matching group wins.
		/// </summary>
		public override void Calculate(object sender)
		{
		    if ((Arguments[0] as IDataObjectBase).IsSourceSynchronized)
			{
				uint blockStatus = (Arguments[0] as BitEnumerationDataObject).Value;
				int navigatedBlockId = (Arguments[1] as I32DataObject).Value;
				var blocksInTransducerCount = (DataObject.Context["Segment"] as U32Value).Value;

				ENamurStatus value;

				// Block ids start at 1: with 3 blocks, ids 1 to 3 are evaluated and id 4 gives
				// None. Id 0 gives -1, which converts to a large unsigned value
				// in the comparison with the uint count and so also gives None.
				if (unchecked((uint)(navigatedBlockId-1)) >= blocksInTransducerCount)
				{
					value = ENamurStatus.None;
				}
				else if ((blockStatus & 0x31) != 0)	// Check if Failure, Out of Service or Function Check is shown
				{
					// Checked before simulation, so status 0x81 reports Failure, not
					// FunctionCheck.
					value = ENamurStatus.Failure;
				}
				else if ((blockStatus & 0x80) != 0)	// Check if Simulation is active
				{
					value = ENamurStatus.FunctionCheck;
				}
				else if ((blockStatus & 0x46) != 0)	// Check if Maintenance demanded or Requirements are out of range or Service is required.
				{
					// Reached only when no bit of 0x31 or 0x80 is set; 0x46 alone gives
					// OutOfSpecification, and any bits outside these masks give Valid.
					value = ENamurStatus.OutOfSpecification;
				}
				else
				{
					value = ENamurStatus.Ok;
				}
				(DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = value;
				// The result is marked synchronized only when the status source is synchronized;
				// otherwise it reports None as unsynchronized.
				DataObject.IsSourceSynchronized = true;
			}
			else
			{
				(DataObject as GenericNonExtendableEnumerationDataObject<ENamurStatus>).Value = ENamurStatus.None;
				DataObject.IsSourceSynchronized = false;
			}
		}
	}
}
