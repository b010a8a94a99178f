using System;
using PrireLin.Frameworks.DataObjects;

namespace PrireLin.Frameworks.DataObjects.DefaultTrees {

	/// <summary>
	/// Status and progress information of a performed operation
	/// </summary>	
	public class ProgessStatusCommandContainer : DataObjectContainerBase 
	{	
		#region Sub-DOs Table

		/// <summary>			
		/// Performed operation status information
		/// </summary>	
		[ConstantLabel(
					"PrireLin.DataObjects.Strings",
					"ProgessStatusCommandContainer_Message", 
					"F17BFD19-E2D7-417a-8D93-1762F43BFE27", 
					"Status", 
					"ProgessStatusCommandContainer parameter")]
		[ConstantHelp(	
					"PrireLin.DataObjects.Strings",
					"ProgessStatusCommandContainer_Helptext",
					"0A784950-743A-470e-A914-9F2D99F80F9F",
					"Current status of the operation",
					"ProgessStatusCommandContainer parameter" )]		
		[NoConstraints()]		
		public LocalizedStringDataObject Status;

		/// <summary>			
		/// Performed operation progress information
		/// <remarks>
		/// When neither Min nor Max attributes exist this object is considered unknown.
		/// Otherwise this object is defined as known, however, a marquee progress indicator is shown when 
		/// the value of this object is not between the point defined by Min attribute (lower bound) and 
		/// Max attribute (upper bound).
		/// </remarks>
		/// </summary>	
		[DynamicLabel(
					"PrireLin.DataObjects.Strings",
					"ProgessStatusCommandContainer_Progress", 
					"F0CB548E-3993-4559-AFE8-F77961456BFC", 
					"Progress", 
					"ProgessStatusCommandContainer parameter")]
		[DynamicHelp(	
					"PrireLin.DataObjects.Strings",
					"ProgessStatusCommandContainer_Progress_Help",
					"4182F005-0B43-40c3-A4C3-E74F4AF9CB90",
					"Progress of the operation",
					"ProgessStatusCommandContainer parameter" )]		
		[DynamicAttribute("Max")]
		[DynamicAttribute("IsMarquee")]
		[DynamicAttribute("Min")]
		[NoConstraints()]		
		public ProgressDataObject Progress;

		#endregion
	}
}
