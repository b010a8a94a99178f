using System;

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;


namespace PrireLin.Frameworks.DataObjects
{
	/// <summary>
	/// Dependency that sets IsDAWritable of the target object depending on the values of two or three
	/// enumeration arguments.
	/// </summary>
	public class TargetModeDAWritableDependency : ArgumentListeningDependencyBase<PrireLin.Frameworks.DataObjects.Framework.DataObjectBase, EnumerationDataObjectBase, EnumerationDataObjectBase, EnumerationDataObjectBase>
	{

		/// <summary>
		/// Only the first two arguments are required; a third is optional and checked in Calculate.
		/// </summary>
		protected override int RequiredArgumentsCount()
		{
			return 2;
		}

		/// <summary>
		/// Perform dependency calculation. The target is writable unless the first or the second argument equals 8;
		/// if a third argument is given, it must equal 1995.
		/// </summary>
		public override void Calculate(object sender)
		{
            // Either of the first two arguments equal to 8 makes the target read-only.
            Boolean writable = (this.Argument1.Value != 8) && (!(this.Argument2.Value == 8));

            // With three arguments, the third must also equal 1995; any other value blocks writing
            // even when the first two allow it.
            if (this.Arguments.Length == 3)
            {
                writable = writable && (this.Argument3.Value == 1995);
            }
			// If the target object is a record, it is meant to set the record wide DAWritable
			if (this.TargetObject is IRecordDataObjectBase)
				((this.TargetObject as IRecordDataObjectBase).RecordIsDAWritable) = writable;
			else
				this.TargetObject.IsDAWritable = writable;

		}
	}
}
