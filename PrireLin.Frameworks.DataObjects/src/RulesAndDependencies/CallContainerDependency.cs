/*
 * A field attribute that ties a dependency to a method on the tree's container, named by a string.
 * Create lets the base build a CallContainerFunctionDependency, binds the named container method
 * to a delegate, and passes it on with the firing flag. When the dependency calculates, it simply
 * invokes that method with the sender.
 */
using System;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    [AttributeUsage(AttributeTargets.Field)]
    public class CallContainerFunctionAttribute : DependencyAttribute
    {
		private readonly string _functionName;
		/// <summary>
		/// Public field, so it can be set as a named argument; only the one-argument constructor
		/// sets it to true, and the others leave it false.
		/// </summary>
		public bool CalculateWhenDataObjectFires;

		public CallContainerFunctionAttribute(string functionName) : base(typeof(CallContainerFunctionDependency))
		{
			_functionName = functionName;
			this.CalculateWhenDataObjectFires = true;
		}

		public CallContainerFunctionAttribute(string functionName, params string[] dependencyArg)
			: base(typeof(CallContainerFunctionDependency), dependencyArg)
		{
			_functionName = functionName;
		}

		public CallContainerFunctionAttribute(EConstraintDependencyUsage usage, string functionName, params string[] dependencyArg)
			: base(typeof(CallContainerFunctionDependency), usage, dependencyArg)
		{
			_functionName = functionName;
		}

        public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
        {
            ConstraintAndDependencyBase thisDependency = base.Create(dataObject, tree);
            // The cast relies on base.Create building the dependency type passed to the base
            // constructor.
            CallContainerFunctionDependency thisCallBackDependency = (CallContainerFunctionDependency) thisDependency;

			// Binds an instance method by name on tree.Container; it must match void(object
			// sender), or CreateDelegate throws.
			CallContainerFunctionDependency.CalculateDelegate delCalc = Delegate.CreateDelegate(typeof(CallContainerFunctionDependency.CalculateDelegate), tree.Container, _functionName) as CallContainerFunctionDependency.CalculateDelegate;
			
			thisCallBackDependency.SetParameters(delCalc, CalculateWhenDataObjectFires);
            return thisCallBackDependency;
        }
    }

    internal class CallContainerFunctionDependency : DependencyBase
    {

		public delegate void CalculateDelegate(object sender);

		private CalculateDelegate _calcFunction;
		private bool _calculateWhenDataObjectFires;

		internal void SetParameters(CalculateDelegate calcFunction, bool calculateWhenDataObjectFires)
		{
			_calcFunction = calcFunction;
			_calculateWhenDataObjectFires = calculateWhenDataObjectFires;
		}


		#region
		protected internal override bool CalculateWhenDataObjectFires
		{
			get { return _calculateWhenDataObjectFires; }
		}
		#endregion
		
		/// <summary>
		/// No contract checks are made for this dependency.
		/// </summary>
		public override void PerformDbCChecks()
        {
        }
        
        public override void Calculate(object sender)
        {
            // Uses the delegate stored by SetParameters; without that call it is null.
            _calcFunction.Invoke(sender);
        }
    }
}
