/*
 * Rule that makes its data object DA-writable only when every Boolean argument is true and is
 * itself DA-writable. The first argument that fails sets the data object non-writable and stops
 * the loop, and an empty argument list yields writable.
 */
#region Using Statements

using PrireLin.Frameworks.DataObjects.Framework;

#endregion

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
	public class DAWritableIfTrueAndDAWritableRule : DAWritableIfTrueRule
	{
		#region IRule Members

		public override void Calculate(object sender)
		{
			foreach (BooleanDataObject tmpAB in this.Arguments)
			{
				if (!tmpAB.Value || !tmpAB.IsDAWritable)
				{
					((IDataObjectStateWritable)this.DataObject).IsDAWritable = false;
					return;
				}
			}

			((IDataObjectStateWritable)this.DataObject).IsDAWritable = true;
		}

		/// <summary>
		/// Returns true when the publishing reason reports changed flags or a changed value, and
		/// false for any other reason.
		/// </summary>
		protected override bool NeedsCalculate(object sender, IPublishingReasons reason, object argument)
		{
			if (reason.FlagsChanged)
			{
				return true;
			}
			return reason.ValueChanged;
		}

		#endregion
	}
}
