/*
 * Class or field attribute that wraps its flag in a BooleanValue and hands it to the constant
 * value initializer base under the name IsMarquee; a target can carry only one.
 */
using System;

using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.DataTypes;


namespace PrireLin.Frameworks.DataObjects
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ConstantProgressIsMarqueeAttribute : ConstantValueInitializerAttributeBase
	{
		public ConstantProgressIsMarqueeAttribute(bool isMarquee)
			: base("IsMarquee" , new BooleanValue(isMarquee))
		{ }
	}
}
