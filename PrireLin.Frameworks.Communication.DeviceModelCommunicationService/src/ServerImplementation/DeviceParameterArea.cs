using System.Xml.Serialization;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation
{
	/// <summary>
	/// A <see cref="DeviceParameterArea"/> is used to add a name to <see cref="DeviceParameter"/>. Areas have to be uniquely defined by their name through the whole layout.
	/// </summary>
	public class DeviceParameterArea : IParameterCountProvider
	{
		/// <summary>
		/// Name of the device parameter area. This name is referenced by transactions to address the read or write area.
		/// </summary>
		[XmlAttribute]
		public string name;

		/// <summary>
		/// Default class of the device parameters.
		/// </summary>
		[XmlAttribute]
		public string parameterclass;

		/// <summary>
		/// Device parameters. May be null.
		/// </summary>
		public DeviceParameter[] DeviceParameters;

		/// <summary>
		/// Nested device parameter regions. This element must be provided, but may be null in this node.
		/// </summary>
		public DeviceParameterRegion[] DeviceParameterRegions;

		/// <summary>
		/// Assigns the device parameter classes to the device parameters.
		/// </summary>
		/// <param name="classes">Device class.</param>
		/// <param name="baseParameterClass">The default device parameter class.</param>
		public void AssignDeviceParameterClasses(DeviceParameterClass[] classes, string baseParameterClass)
		{
			// A class set on this area overrides the inherited default and is passed down as the
			// default for everything below it.
			string directBaseClass = parameterclass != null ? parameterclass : baseParameterClass;
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					// Nested regions are assigned before the direct parameters; order does not
					// change the result, since each child gets the same default.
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
			// Search is depth first: nested regions are tried before this area's own parameters.
			DbC.Assert(this, parameterName != null, "name!=null");
			if (DeviceParameterRegions != null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					DeviceParameterRegion dpr = DeviceParameterRegions[i];
					DbC.Assert(this, dpr != null, "dpr != null");

					// A match in a nested region is returned before this area's own parameters are
					// looked at.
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
					DbC.Assert(this, dp != null, "dp != null");

					if (dp.name == parameterName)
						return dp;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks the uniqueness of the configuration.
		/// </summary>
		/// <returns></returns>
		public bool CheckUniqueness()
		{
			if(DeviceParameterRegions!=null)
			{
				for (int i = 0; i < DeviceParameterRegions.Length; i++)
				{
					// The regions are checked against this area, so names have to be unique across
					// the whole area, nested regions included.
					if(!DeviceParameterRegions[i].CheckUniqueness(this))
					{
						return false;
					}
				}
			}
			if(DeviceParameters!=null)
			{
				for (int i = 0; i < DeviceParameters.Length; i++)
				{
					// Counting the whole area means a direct parameter that shares a name with a
					// nested one gives 2 and fails.
					int count = GetParameterCount(DeviceParameters[i].name);
					DbC.Assert(this, count==1, "ERROR: Parameter " + DeviceParameters[i].name + " is not unique!");

					// Returns false as well, so the result stays correct when the assert does not
					// stop execution.
					if(count!=1)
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
			// Direct parameters are finished before nested regions, which is the opposite of the
			// search order.
			if (DeviceParameters != null)
			{
				foreach (DeviceParameter dp in DeviceParameters)
				{
					dp.InitializationFinished ();
				}
			}
			if (DeviceParameterRegions != null)
			{
				foreach (DeviceParameterRegion dpr in DeviceParameterRegions)
				{
					dpr.InitializationFinished ();
				}
			}
		}

		/// <summary>
		/// Gets the parameter count of a parameter with a specified name.
		/// </summary>
		/// <param name="paramName">Name of the parameter.</param>
		/// <returns></returns>
		public int GetParameterCount(string paramName)
		{
			// Adds up matches at every depth; for example 1 direct and 2 nested hits give 3.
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
