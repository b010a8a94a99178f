/*
 * Declares the attributes a module uses to describe itself: one assembly-level definition naming
 * the dataset, control, control port and port types, and class-level attributes listing the
 * services a class requires and provides. All of them derive from one abstract base attribute. The
 * two service attributes implement IComparable by ordinal comparison of a service type's name, so
 * arrays of them can be sorted.
 */
using System;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes
{
	#region DeviceApplicationModuleDefinitionAttribute	
	/// <summary>
	/// Contains all information about a module that is: ports, main class, control class etc.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple=false)]
	public sealed class ModuleDefinitionAttribute : CoDIAModuleAttribute
	{
		public const string StaticMainPortName="StaticMainPort";

		public  Type Dataset;


		/// <summary>
		/// Only used internally and must not be set from within DeviceApplicationModule code!
		/// </summary>
		public Type StaticMainPort;

		public Type Control;
		public Type ControlPort;

		/// <summary>
		/// Only used internally and must not be set from within DeviceApplicationModule code!
		/// </summary>
		public readonly Type[] DynamicPorts;

	    /// <summary>
	    /// Starts DynamicPorts as an empty array, so it is never null when this constructor is
	    /// used.
	    /// </summary>
	    public ModuleDefinitionAttribute()
		{
			DynamicPorts=new Type[0];
		}
		/// <summary>
		/// Stores the given array as is; with params, no arguments give an empty array, but an
		/// explicit null array is stored as null.
		/// </summary>
		public ModuleDefinitionAttribute(params Type[] dynamicPorts)
		{
			DynamicPorts = dynamicPorts;
		}
	}
	#endregion DeviceApplicationModuleDefinitionAttribute

	#region CoDIAModuleAttribute
	/// <summary>
	/// Targets classes; ModuleDefinitionAttribute declares its own usage and so applies to
	/// assemblies instead.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=false)]
	public abstract class CoDIAModuleAttribute : Attribute
	{
		protected CoDIAModuleAttribute()
		{
		}
	}
	#endregion CoDIAModuleAttribute

	#region RequiredServiceAttribute

	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public class RequiredServiceAttribute : CoDIAModuleAttribute, IComparable
	{
		public readonly string PortAliasName;
		public readonly Type RequiredService;
	    public readonly bool IsOptional;

		/// <summary>
		/// Public attributes made this way are always non-optional; only derived classes can set
		/// IsOptional through the protected constructor.
		/// </summary>
		public RequiredServiceAttribute(string portAliasName, Type requiredService)
		{
			PortAliasName = portAliasName;
			RequiredService = requiredService;
			IsOptional = false;
		}
		
		protected RequiredServiceAttribute(string portAliasName, Type requiredService, bool isOptional)
		{
			PortAliasName = portAliasName;
			RequiredService = requiredService;
			IsOptional = isOptional;
		}

		public int CompareTo(object obj)
		{
			// A direct cast, so an object of another type throws InvalidCastException, while null
			// casts to null and takes the -1 branch.
			RequiredServiceAttribute sa = (RequiredServiceAttribute)obj;
			// Ordering uses only the required service type's name, so two attributes for the same
			// type on different port aliases compare as equal.
			if (sa == null)
				return -1;
			else
				return String.CompareOrdinal(RequiredService.ToString(), sa.RequiredService.ToString());
		}
	}
	#endregion RequiredServiceAttribute

	#region ProvidedServiceAttribute
	[AttributeUsage(AttributeTargets.Class, AllowMultiple=true)]
	public sealed class ProvidedServiceAttribute : CoDIAModuleAttribute ,IComparable
	{
		public readonly System.Type ProvidedServiceServer;
		public readonly System.Type ProvidedServiceClient;

		public ProvidedServiceAttribute(System.Type providedServiceServer, System.Type providedServiceClient)
		{
			ProvidedServiceServer = providedServiceServer;
			ProvidedServiceClient = providedServiceClient;
		}
		#region IComparable Members

		public int CompareTo(object obj)
		{
			// Unlike the required-service comparison, 'as' makes both null and objects of other
			// types return -1 instead of throwing.
			var psa = obj as ProvidedServiceAttribute;
			if (psa == null)
				return -1;
			else
				return String.CompareOrdinal(ProvidedServiceServer.ToString(), psa.ProvidedServiceServer.ToString());
		}


		#endregion IComparable Members
	}
	#endregion ProvidedServiceAttribute
}
