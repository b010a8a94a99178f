using System.Collections;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Services.Application.DataAccess.BaseSubscriptionService
{
/// <summary>
/// provides a container class for holding the flags and the corresponding value
/// </summary>
[System.Serializable]
public class SubscriptionData:DataContainer 
{
	/// <summary>
	/// indicates wether the value changed or not
	/// </summary>
	public readonly bool ValueChanged;
	/// <summary>
	/// indicates wether the flags changed or not
	/// </summary>
	public readonly bool FlagsChanged;

	public SubscriptionData(IBasicDataObjectFlagsValue flags,int clientReference,CoDIAValue value, bool valueChanged,bool flagsChanged, string name):
		base(flags,clientReference,value,name)
	{
		ValueChanged = valueChanged;
		FlagsChanged = flagsChanged;
	}

	/// <summary>
	/// The change flags come before the base fields, so that order is part of the hash.
	/// </summary>
	protected override void OnGetHashData(ArrayList customHashFields)
	{
		customHashFields.Add(ValueChanged);
		customHashFields.Add(FlagsChanged);
		base.OnGetHashData (customHashFields);
	}

	public override string ToString()
	{
		return base.ToString() + 
			" FlagsChanged: " + FlagsChanged + 
			" ValueChanged: " + ValueChanged;
	}
}
}
