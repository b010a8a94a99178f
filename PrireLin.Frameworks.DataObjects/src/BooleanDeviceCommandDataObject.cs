using System;
using System.Linq;

using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects
{
	public class BooleanDeviceCommandDataObject : CommandDataObject
	{
		public BooleanDeviceCommandDataObject()
		{
			ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(BooleanDeviceCommandDataObject_ExecuteCommandEvent);
		}

		public BooleanDeviceCommandDataObject(Command value) : base(value)
		{
			ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(BooleanDeviceCommandDataObject_ExecuteCommandEvent);
		}

		protected override System.Type DeviceValueType
		{ get { return typeof(BooleanValue); } }

		/// <summary>
		/// The device sees true only while the command has finished with success.
		/// </summary>
		public override CoDIAValue DeviceValue
		{
			get
			{
				var bState = (State == ECommandState.ExecutionFinishedWithSuccess);
				return DeviceFilter.Reverse(new BooleanValue(bState));
			}
			set
			{
				// Marked as synchronized before filtering, so this holds even if the cast below
				// throws.
				IsSourceSynchronized = true;
				// The device filter must output a BooleanValue; any other type leaves null and the
				// .Value access throws.
				var bValue = (((DeviceFilter.Forward(value)) as BooleanValue).Value);

				// Changing device value from true to false aborts the command (back to Ready, as a success may not move to Canceled), from false to true has no effect to the command object
				if (!bValue && State == ECommandState.ExecutionFinishedWithSuccess)
					VariantValue = new CommandValue(ECommandState.Ready);
			}
		}
		void BooleanDeviceCommandDataObject_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
		{
			
		}
	}
}
