namespace PWTopologyScan
{
	using PWID.Enumerations;
	using PWID.Interfaces;

	/// <summary>
	/// Delegate for the call of the user interface.
	/// </summary>
	/// <param name="source">Source object.</param>
	/// <param name="uisource">Source of user interface request (description of plugin).</param>
	/// <param name="typ">Type of user interface interaction.</param>
	/// <param name="typinfo">Additional user interface information (may be null).</param>
	public delegate void DelegateOnUIRequest(object source,
		IQuaneVelDescriptor uisource,
		QuaneVelEnumUserinterfaceType typ,
		string typinfo);
}
