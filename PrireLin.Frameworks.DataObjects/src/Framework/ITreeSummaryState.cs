/*
 * Summary state over members: whether any member is applicable, whether all members' constraints
 * are satisfied, and whether any member is session modified.
 */
using System;

namespace PrireLin.Frameworks.DataObjects.Framework
{
	public interface ITreeSummaryState
	{
		Boolean OneOrMoreMembersAreApplicable { get; }
		Boolean AllMembersConstraintsSatisfied { get; }
		Boolean OneOrMoreMembersAreSessionModified { get; }
	}
}
