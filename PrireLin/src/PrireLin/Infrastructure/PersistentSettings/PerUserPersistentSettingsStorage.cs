using System;

namespace PrireLin.Infrastructure.PersistentSettings
{
/// <summary>
/// service which saves the settings specific for the current desktop user
/// </summary>
public class PerUserPersistentSettingsStorage:PersistentSettingsStorageBase
{
	/// <summary>
	/// Settings are stored under the roaming application data folder of the current user.
	/// </summary>
	public PerUserPersistentSettingsStorage(string persistenceIdentifier) : base(Environment.SpecialFolder.ApplicationData, persistenceIdentifier)
	{}
}

/// <summary>
/// only the administrator has access to these settings
/// </summary>
public class AllUsersPersistentSettingsStorage:PersistentSettingsStorageBase
{
	/// <summary>
	/// Settings are stored under the machine-wide common application data folder.
	/// </summary>
	public AllUsersPersistentSettingsStorage(string persistenceIdentifier) : base(Environment.SpecialFolder.CommonApplicationData, persistenceIdentifier)
	{}
}
}
