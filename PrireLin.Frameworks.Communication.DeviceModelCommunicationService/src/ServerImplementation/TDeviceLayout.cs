using System;
using System.Xml.Serialization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// Root of the parameter layout. Counting and uniqueness only look at the top-level regions,
	/// while lookup by area uses the areas.
	/// </summary>
	public class TDeviceLayout : IParameterCountProvider
	{
		/// <summary>
		/// Device classes.
		/// </summary>
		public DeviceParameterClass[] DeviceParameterClasses;
		
		/// <summary>
		/// Parameter areas.
		/// </summary>
		public DeviceParameterArea[] DeviceParameterAreas;
		
		/// <summary>
		/// Nested parameter regions.
		/// </summary>
		public DeviceParameterRegion[] DeviceParameterRegions;

		////////////////////////////////////////////////////////////////////
		//////////////////////// METHODS ///////////////////////////////////

		public int GetParameterCount(string parameterName)
		{
			// Areas are not counted here, so a duplicate that sits inside an area is not seen at
			// layout level.
			int count = 0;
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					count += DeviceParameterRegions[i].GetParameterCount(parameterName);
				}
			}
			return count;
		}

		/// <summary>
		/// 
		/// A device parameter must be uniquly defined in a layout (it must not be read twice).
		/// </summary>
		/// <returns></returns>
		public bool CheckUniqueness()
		{
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					// Each region is checked against the whole layout, so a name has to appear
					// exactly once across all top-level regions.
					if (!DeviceParameterRegions[i].CheckUniqueness(this))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Finds the device parameter in the layout.
		/// </summary>
		/// <param name="name">The name of the device parameter in the layout.</param>
		/// <param name="area">If no area is provided, all regions are searched.</param>
		/// <returns></returns>
		public DeviceParameter FindDeviceParameter(string name, string area)
		{
			DbC.Assert(this, DeviceParameterRegions != null || DeviceParameterAreas != null, "(DeviceParameterRegions != null)||(DeviceParameterAreas != null)");
			DbC.Assert(this, name != null, "name is null");
			// A null or empty area switches the search to the regions; areas are never searched in
			// that case.
			if (!String.IsNullOrEmpty(area))
			{
				if (DeviceParameterAreas != null)
				{
					for (int i = 0; i < DeviceParameterAreas.Length; i++)
					{
						DeviceParameterArea dpa = DeviceParameterAreas[i];
						if (dpa.name == area)
						{
							// The first area with a matching name settles the result, even when it
							// returns null; later areas with the same name are not tried.
							return dpa.FindDeviceParameter(name);
						}
					}
				}
			}
			else
			{
				if (DeviceParameterRegions != null)
				{
					for (int i = 0; i < DeviceParameterRegions.Length; i++)
					{
						DeviceParameterRegion dpr = DeviceParameterRegions[i];
						DbC.Assert(this, dpr != null, "dpr is null");

						// The first region holding the name wins, which is why the names must be
						// unique.
						DeviceParameter deviceParameter = dpr.FindDeviceParameter(name);
						if (deviceParameter != null)
							return deviceParameter;
					}
				}
			}
			return null;
		}
	}
}
