#region Using Directives
using System;
using System.Globalization;
using Microsoft.Win32;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using PrireLin.DataTypes;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.DataAccess.DataAccessService;
using BrinoLin.Services.Implementation;
using PrireLin.Frameworks.DataObjects;
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Infrastructure.PersistentSettings;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
#endregion
namespace PrireLin.Frameworks.BaseModules.ProtocolSpecific 
{
	/// <summary>
	/// <para>Implementation of the main port for devices supporting the Obtanor protocol.</para>
	/// </summary>
  public abstract class ObtanorDeviceModelStaticMainPortBase : DeviceModelStaticMainPortBase
	{
    /// <summary>
    /// <para>Constructor for <see cref="ObtanorDeviceModelStaticMainPortBase"/></para>
    /// </summary>
		protected ObtanorDeviceModelStaticMainPortBase (Type onlineBaseType) : base(onlineBaseType) 
		{
		}

		#region Properties

    /// <summary>
    /// <para>The access to the dataset cast to the obtanor specific class.</para>
    /// </summary>
		public new ObtanorOfflineDeviceModelBase Dataset 
		{ 
			get { return base.Dataset as ObtanorOfflineDeviceModelBase; }
		}

    /// <summary>
    /// <para>The access to the online dds cast to the obtanor specific class.</para>
    /// </summary>
    public new ObtanorOnlineDeviceModelBase OnlineDeviceModel
    {
      get { return base.OnlineDeviceModel as ObtanorOnlineDeviceModelBase; }
    }
		#endregion

		#region Method Overrides
    /// <summary>
    /// Runs after the base has set up persistence, so the dataset already holds the stored address
    /// before a per-user override replaces it.
    /// </summary>
    public override void OnPersistenceSet()
    {
      base.OnPersistenceSet();

      if(this.ModuleConfig.Contains("RegistryOverridePath"))
      {
        // The override is read from HKEY_CURRENT_USER only, so it applies to the current Windows
        // user alone; a missing key leaves the stored address untouched.
        RegistryKey overrideKey = Registry.CurrentUser.OpenSubKey(
          this.GetConfigAttribute("RegistryOverridePath"));
        if(overrideKey != null)
        {
          byte obtanorAddress = this.Dataset.ObtanorAddress.Address.Value;
          // A missing "Address" value falls back to the current address as an invariant string,
          // which makes the comparison below false and changes nothing. For example, a stored
          // address of 5 and no value gives "5", then 5. A value that is not numeric, or lies
          // outside 0 to 255, makes byte.Parse throw.
          byte overrideObtanorAddress = byte.Parse(overrideKey.GetValue(
            "Address", obtanorAddress.ToString(
            CultureInfo.InvariantCulture)) as string);
          if(overrideObtanorAddress != obtanorAddress)
          {
            Log.Warn(this, "Using device address from registry: " + overrideObtanorAddress);
            // The address is swapped with dirty notification off, so applying the override does
            // not show the device configuration as modified.
            this.ModuleDatasetManager.PersistenceManager.DisableDirtyNotification();
            this.Dataset.ObtanorAddress.Address.Value = overrideObtanorAddress;
            this.ModuleDatasetManager.PersistenceManager.EnableDirtyNotification();
          }
          // The key is closed only on the normal path; an exception from Parse skips this line.
          overrideKey.Close();
        }
      }
    }

		/// <summary>
		/// <para>Copies the online relevant address settings from the dataset to the OnlineDeviceModel property. This is used as a preparation for the upload.</para>
		/// </summary>
    public override void CopyCommunicationSettingsFromOfflineToOnlineDeviceModel()
    {
      // Only the address is copied; both Dataset and OnlineDeviceModel are "as" casts and yield
      // null if the models are not the Obtanor types.
      this.OnlineDeviceModel.ObtanorAddress.Address.Value = this.Dataset.ObtanorAddress.Address.Value;
    }
		#endregion
	}
}
