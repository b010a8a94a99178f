using System.Linq.Expressions;

namespace PrireLin.Infrastructure.CoRoutineStatemachine
{
	/// <summary>
	/// A method that will handle a TransitionCompleted event.
	/// </summary>
	public delegate void TransitionCompletedEventHandler(object sender, TransitionCompletedEventArgs e);
}
