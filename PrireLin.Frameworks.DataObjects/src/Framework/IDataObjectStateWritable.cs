/*
 * Settable state of a data object on top of the read-only state interfaces. It covers
 * synchronization, whether constraints and dependencies are calculable, data access rights,
 * applicability, persistence, revert behaviour, session modification and constraint satisfaction.
 */
using PrireLin.DataTypes;
using BrinoLin.BasicDataTypes;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface IDataObjectStateWritable : PrireLin.DataTypes.IDataObjectState, IBasicDataObjectState
	{
		bool IsSourceSynchronized { get; set; }

		bool ConstraintsNotCalculatable { get; set; }
		bool DependenciesNotCalculatable { get; set; }

		bool IsDAReadable { get; set; }
		bool IsDAWritable { get; set; }

		bool IsApplicable { get; set; }
		bool IsNotApplicable { get; set; }

		bool IncludeInPersistence { get; set; }

		bool IncludeInOnlinePersistence { get; set; }

		bool NoRevert { get; set; }

		bool RevertToDefault { get; set; }

		bool RevertToLastAppliedValue { get; set; }

		bool IsSessionModified { get; set; }

		bool AreConstraintsSatisfied { get; set; }

		bool FireEventOnEveryWrite { get; set; }
	}
}
