namespace PWDB.Classes.Data
{
	/// <summary>
	/// Format of a project database; the number is the "Version" that the file stores. A PW5 file
	/// opens as it is; every save writes PW6.
	/// </summary>
	internal enum enumPWVersion
	{
		PW5 = 5,
		PW6 = 6,
	}
}
