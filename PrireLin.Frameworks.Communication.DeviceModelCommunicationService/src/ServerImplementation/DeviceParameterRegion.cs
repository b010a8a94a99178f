using System.Xml.Serialization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// A parameter region inside a device area. It can contain more parameterregions and deviceparameters (including evaluation objects).
	/// They get the parameter class of the parent region/area, if no otherwise is set.
	/// </summary>
	public class DeviceParameterRegion : IParameterCountProvider
	{
		[XmlAttribute]
		public string name;

		[XmlAttribute]
		public string parameterclass;
		
		public DeviceParameter[] DeviceParameters;
		
		public DeviceParameterRegion[] DeviceParameterRegions;

		/////////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Assigns the device parameter classes to the device parameters.
		/// </summary>
		public void AssignDeviceParameterClasses(DeviceParameterClass[] classes, string baseParameterClass)
		{
			// Inherits the parent's class unless this region sets its own; a null from both leaves
			// the parameters with a null default.
			string directBaseClass = parameterclass != null ? parameterclass : baseParameterClass;
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					DeviceParameterRegions[i].AssignDeviceParameterClasses(classes, directBaseClass);
				}
			}
			if(DeviceParameters!=null)
			{
				for (int i = 0; i < DeviceParameters.Length; i++)
				{
					DeviceParameters[i].AssignDeviceParameterClasses(classes, directBaseClass);
				}
			}
		}

		/// <summary>
		/// Finds the device parameter with the specified name. It searches on all child <see cref="DeviceParameter"/>.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <returns></returns>
		public DeviceParameter FindDeviceParameter(string parameterName)
		{
			DbC.Assert(this, parameterName != null, "name is null");
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					DeviceParameterRegion dpr = DeviceParameterRegions[i];
					DbC.Assert(this, dpr != null, "dpr is null");

					// Depth first, and the first match wins; this region's own parameters are
					// looked at only after every nested region.
					DeviceParameter deviceParameter = dpr.FindDeviceParameter(parameterName);
					if (deviceParameter != null)
						return deviceParameter;
				}
			}
			if (DeviceParameters != null)
			{
				for (int i = 0; i < DeviceParameters.Length; i++)
				{
					DeviceParameter dp = DeviceParameters[i];
					DbC.Assert(this, dp != null, "dp is null");

					if (dp.name == parameterName)
						return dp;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks if all device parameters are unique in the specified area.
		/// </summary>
		/// <param name="area">The area.</param>
		/// <returns></returns>
		public bool CheckUniqueness(IParameterCountProvider area)
		{
			// The same provider is passed down, so nested parameters are counted against the
			// enclosing area or layout and not just this region.
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					if (!DeviceParameterRegions[i].CheckUniqueness(area))
					{
						return false;
					}
				}
			}
			if (DeviceParameters != null)
			{
				for (int i = 0; i < DeviceParameters.Length; i++)
				{
					// The count covers the whole provider, so a name used once here and once
					// elsewhere in the area gives 2.
					int count = area.GetParameterCount(DeviceParameters[i].name);
					DbC.Assert(this, count == 1, "ERROR: Parameter " + DeviceParameters[i].name + " is not unique!");

					// Stops at the first duplicate; parameters after it are not checked.
					if (count != 1)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void InitializationFinished()
		{
			if (DeviceParameters != null)
			{
				foreach (DeviceParameter dp in DeviceParameters)
				{
					dp.InitializationFinished();
				}
			}
			if (DeviceParameterRegions != null)
			{
				foreach (DeviceParameterRegion dpr in DeviceParameterRegions)
				{
					dpr.InitializationFinished();
				}
			}
		}


		/// <summary>
		/// Gets the parameter count of a parameter named paramName.
		/// </summary>
		/// <param name="paramName">Name of the parameter.</param>
		/// <returns></returns>
		public int GetParameterCount(string paramName)
		{
			// The count includes all nested regions; a null array adds nothing.
			int counter = 0;
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					counter += DeviceParameterRegions[i].GetParameterCount(paramName);
				}
			}
			if (DeviceParameters != null)
			{
				for (int i = 0; i < DeviceParameters.Length; i++)
				{
					if (DeviceParameters[i].name == paramName)
					{
						counter++;
					}
				}
			}
			return counter;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
