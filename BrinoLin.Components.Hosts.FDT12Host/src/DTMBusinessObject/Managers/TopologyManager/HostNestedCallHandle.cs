#region Using Directives

using System;
using System.Collections;

using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;

#endregion

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager {
	/// <summary>
	/// The HostNestedCallHandle class
	/// </summary>
	[Serializable]
	internal class HostNestedCallHandle : NestedCallHandle {
		#region Fields (1) 


		/// <summary>
		/// The nested handle object
		/// </summary>
		public readonly NestedHandleObject NestedHandleObject;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Creates a new HostNestedCallHandle object
		/// </summary>
		/// <param name="object">the nested handle object</param>
		internal HostNestedCallHandle(NestedHandleObject @object) {
			NestedHandleObject = @object;
		}

		#endregion Constructors 

		#region Methods (1) 

		/// <summary>
		/// The wrapped object is added to the hash data, so two handles built from equal objects
		/// hash alike.
		/// </summary>
		protected override void OnGetHashData(ArrayList customHashFields) {
			customHashFields.Add(NestedHandleObject);
		}

		#endregion Methods 
	}
}
