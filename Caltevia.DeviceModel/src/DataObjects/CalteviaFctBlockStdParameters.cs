using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using BrinoLin.Infrastructure.DesignByContract;
using System.Windows;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
namespace Caltevia.DeviceModel.DataObjects
{
	/// <summary>
	/// Definition of the block settings of an Caltevia_FunctionBlocks.
	/// </summary>
	[ApplyTo("TAG_DESC",		typeof(ConstantDeviceFilterAttribute),		1, typeof(StringPadAndTrimRight), 32)]
	[ApplyTo("TAG_DESC",		typeof(DynamicHelpAttribute), "Caltevia.DeviceModel.Strings", "FunctionBlock.TAG_DESC.Help", "a81fcfca-9436-4f4f-a137-7a0a402df20b", "Tag of the channel", ".")]
    [ApplyTo("TAG_DESC",		typeof(ConstantDeviceFilterAttribute),		0, typeof(ByteArrayToASCIIString))]
	[ApplyTo("ALERT_KEY",		typeof(DAWritableAttribute))]
    [ApplyTo("TAG_DESC",		typeof(ConstantStringValidationRegexAttribute), "[ -~]*", 0, 32)]
	[ApplyTo("STRATEGY",		typeof(DAWritableAttribute))]
    [ApplyTo("TAG_DESC",		typeof(PrireLin.Frameworks.DataObjects.RulesAndDependencies.ConstraintAttribute), typeof(StringRegexValidationMatchWhenSessionModifiedConstraint), EConstraintDependencyUsage.Both)]
    [ApplyTo("TAG_DESC",		typeof(DAWritableAttribute))]
    [ApplyTo("TARGET_MODE",     typeof(DAWritableAttribute))]
    public class CalteviaFctBlockStdParameters : StdBlockParameters
	{
	}
}
