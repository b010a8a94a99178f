using System;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO.Ports;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Caltevia.DeviceModel.DataObjects
{
    /// <summary>
    /// Calculates the CombinedStRev depency from the StRev parameters of each transducer block.
	/// These have to be combined for further usage.
	/// </summary>
	public class CombinedStRevDependency : ArgumentListeningDependencyBase<LocalizedStringDataObject, U16DataObject, U16DataObject>
	{
		/// <summary>
		/// Called when dependency is being initialized to aid while searching
		/// arguments to participate in calculation.
		/// </summary>
		public override void AddArguments()
		{
			// The base arguments come first; the transducer revision is appended to them, not used
			// to replace them.
			base.AddArguments();

			// The array is rebuilt one longer, since an array cannot grow in place.
			IAttribute[] newArguments = new IAttribute[this.Arguments.Length + 1];
			if (this.Arguments.Length > 0)
			{
				this.Arguments.CopyTo(newArguments, 0);
			}

			// Throws if the context lacks BiChannelIndex or holds something other than an int.
			int biIndex = (int)TargetObject.Context["BiChannelIndex"];
			// The index is taken as 1-based, three channels per valve block: 1..3 give 0, 4..6
			// give 1; 0 gives 0 because integer division truncates toward zero.
			int  vcIndex = (biIndex - 1) / 3;
			string identifierStr = "^.VCTransducerBlock[" + vcIndex + "].StdBlockParameters.ST_REV";
			// The lookup runs from the parent node, so the caret path starts there; a missing
			// object is stored unchecked.
			newArguments[this.Arguments.Length] = ((DataObject.Parent as DataObjectTreeNode).FindDataObject(identifierStr));
			this.Arguments = newArguments;
		}

		public override void Calculate(object sender)
		{
			// Argument2 fills {0} and Argument1 fills {1}, so the transducer revision is shown
			// first, as "TB: x / FB: y".
			this.TargetObject.SetVariantValueAndFlags(new LocalizedStringValue("Caltevia.DeviceModel.Strings", "DIFunctionBlock.CombinedStRev.FormatString", "c5251829-9540-4aef-b87b-bb2f606a7f5a", "TB: {0} / FB: {1}", ".", new object[] { Argument2.Value, Argument1.Value }), EDataObjectFlags.None, (EDataObjectFlags)9);
		}
	}
}
