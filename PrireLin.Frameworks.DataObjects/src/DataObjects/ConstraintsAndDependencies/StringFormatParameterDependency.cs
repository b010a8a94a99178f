/*
 * Fills a string or localized string data object from a format string and the values of its
 * arguments, and carries the arguments' state over. PerformDbCChecks requires at least one
 * argument. It also requires either one format string for a StringDataObject, or one or five
 * strings for a LocalizedStringDataObject. Calculate combines the argument states into two flag
 * sets and collects the argument values in order. It then writes the result and the flags to the
 * target in one call.
 */
using System;
using BrinoLin.Infrastructure.Localization;
using System.Collections.Generic;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;

namespace PrireLin.Frameworks.DataObjects.DataObjects.ConstraintsAndDependencies
{
    /// <summary>
    /// Dependency for string format used when one has a format string as additional parameter
    /// and wants to use localized strings instead of C# Strings
    /// (e.g. message texts)
    /// </summary>
    public class StringFormatParameterDependency : ParameterDependencyBase
    {
        /// <summary>
        /// A plain target needs exactly one string additional parameter. A localized target accepts
        /// one, used as an unlocalized format, or five, all handed to LocalizedStringValue.
        /// </summary>
        public override void PerformDbCChecks()
        {
            DbC.Assert(this, Arguments.Length >= 1, "At least one argument needed");
            if (!(DataObject is LocalizedStringDataObject))
            {
                DbC.Assert(this, DataObject is StringDataObject, "Target Dataobject has to be StringDataObject");
                DbC.Assert(this, AdditionalParameters != null && AdditionalParameters.Length == 1 && AdditionalParameters[0] is string, "Need a format string as additional parameter!");
            }
            else
            {
                DbC.Assert(this, AdditionalParameters != null, "Need a format string as additional parameter!");
                if (AdditionalParameters.Length == 1 || AdditionalParameters.Length == 5)
                {
                    for (int i = 0; i < AdditionalParameters.Length; i++)
                    {
                        DbC.Assert(this, AdditionalParameters[i] is string, "Need a format string as additional parameter!");
                    }
                }
                else
                {
                    // Any count other than one or five, including zero, fails here.
                    DbC.Fail(this, "Need a format string as additional parameter!");
                }
            }
        }
        
        public override bool Calculatable()
        {
            return true;
        }


        public override void Calculate(Object sender)
        {
            // The result counts as source synchronized only when all arguments are, and as not
            // applicable when any one of them is.
            bool sourceSynchronized = true;
            bool newNotApplicable = false;
            int ix;
            for (ix = 0; ix < Arguments.Length; ix++)
            {
                sourceSynchronized &= ((IDataObjectStateWritable)Arguments[ix]).IsSourceSynchronized;
                newNotApplicable |= ((IDataObjectStateWritable)Arguments[ix]).IsNotApplicable;
            }
            EDataObjectFlags flags    = EDataObjectFlags.None;
            EDataObjectFlags setMask  = EDataObjectFlags.None;


            // Each of the two state flags goes into exactly one of flags or setMask: into flags
            // when its condition holds, into setMask otherwise. For example, if one of two
            // arguments is not source synchronized and neither is not applicable, flags holds
            // NotSourceSynchronized and setMask holds NotApplicable.
            if (!sourceSynchronized)
                flags |= EDataObjectFlags.NotSourceSynchronized;
            else
                setMask |= EDataObjectFlags.NotSourceSynchronized;

            if (newNotApplicable)
                flags |= EDataObjectFlags.NotApplicable;
            else
                setMask |= EDataObjectFlags.NotApplicable;

            List<object> objectList = new List<Object>();
            foreach (IAttribute att in this.Arguments)
            {
                // Null arguments or values are passed as null, so every format placeholder
                // keeps the position of its own argument.
                objectList.Add(att != null && att.VariantValue != null ? att.VariantValue.BoxedValue : null);
            }


            // All three branches pass the same flags and add SessionModified to setMask in the
            // third argument.
            if (DataObject is LocalizedStringDataObject)
            {
                // PerformDbCChecks allowed only one or five parameters, so any count other than
                // five is handled here as the single-format case.
                if (AdditionalParameters.Length == 5)
                {
                    ((LocalizedStringDataObject)DataObject).SetVariantValueAndFlags(
                        new BrinoLin.BasicDataTypes.LocalizedStringValue(
                            AdditionalParameters[0] as string,
                            AdditionalParameters[1] as string,
                            AdditionalParameters[2] as string,
                            AdditionalParameters[3] as string,
                            AdditionalParameters[4] as string,
                            objectList.ToArray()),
                            flags,
                            setMask | EDataObjectFlags.SessionModified);
                }
                else
                {
                    ((LocalizedStringDataObject)DataObject).SetVariantValueAndFlags(
                        new BrinoLin.BasicDataTypes.LocalizedStringValue(
                            new BrinoLin.Infrastructure.Localization.UnlocalizedString(
                                AdditionalParameters[0] as string,
                                objectList.ToArray())),
                                flags,
                            setMask | EDataObjectFlags.SessionModified);
                }
            }
            else
            {
                // string.Format replaces {n} with the nth argument value, so a format of "{0} of
                // {1}" with values 3 and 10 yields "3 of 10". A null value prints as empty text,
                // and an index beyond the number of values throws FormatException.
                string format = (AdditionalParameters[0] as string);
                ((StringDataObject)DataObject).SetVariantValueAndFlags(
                    new BrinoLin.BasicDataTypes.StringValue(
                        string.Format(
                            format,
                            objectList.ToArray())),
                            flags,
                            setMask | EDataObjectFlags.SessionModified);
            }
        }
    }
}
