/*
 * AttributeDependencyAttribute attaches a dependency to a named attribute of a data object instead
 * of to the object itself. Applying it creates an instance attribute with that name. Create
 * resolves the attribute through the tree and hands it to the base. LinkAttributeAttribute uses
 * this with LinkAttributeDependency and one source data object path. When its arguments are added,
 * that dependency swaps the placeholder attribute in the parent for a LinkedAttribute to the
 * resolved source, then empties its arguments, so calculation has nothing to do.
 */
using System;
using BrinoLin.BasicDataTypes;
using PrireLin.Frameworks.DataObjects.Framework;
using BrinoLin.Infrastructure.DesignByContract;

// unused usings will be disabled by CoDIA!
using PrireLin.Frameworks.DataObjects;


namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
    public class AttributeDependencyAttribute : DependencyAttribute
    {
        private readonly string _attributeName;

		public AttributeDependencyAttribute(string attributeName, Type dependencyType) : base(dependencyType)
        {
            _attributeName = attributeName;
        }


		public AttributeDependencyAttribute(string attributeName, Type dependencyType, params string[] dependencyArgs)
			: base(dependencyType, dependencyArgs)
        {
            _attributeName = attributeName;
        }

		public AttributeDependencyAttribute(string attributeName, Type dependencyType, EConstraintDependencyUsage usage, params string[] dependencyArgs)
			: base(dependencyType, usage, dependencyArgs)
        {
            _attributeName = attributeName;
        }

		protected string AttributeName
		{
			get { return _attributeName; }
		}

		/// <summary>
		/// Marks this dependency as belonging to an attribute rather than to a data object.
		/// </summary>
		internal override bool IsAttributeDependency()
		{
			return true;
		}

        public override ConstraintAndDependencyBase Create(IAttribute dataObject, IDataObjectTreeNode tree)
        {

			// A two-part path such as {"Speed", "Unit"} names the attribute "Unit" on the data
			// object "Speed".
			DataObjectReferenceValue dataObjectNameReference = new DataObjectReferenceValue(new[] {dataObject.Name, _attributeName});
			return base.Create(tree.FindDataObject(dataObjectNameReference), tree);
        }

		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			base.ApplyToDataObject(dataObject);
			((IDataObjectManagement)dataObject).CreateInstanceAttribute(AttributeName);
		}

    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class LinkAttributeAttribute : AttributeDependencyAttribute, IDataObjectDecoratorAttribute
    {
        public LinkAttributeAttribute(string attributeName, string sourceDataObject)
            : base(
				attributeName,
                typeof (LinkAttributeDependency), 
                new[] { sourceDataObject })
        {
        }

		public override void ApplyToDataObject(IDataObjectBase dataObject)
		{
			base.ApplyToDataObject(dataObject);
			((IDataObjectManagement)dataObject).CreateInstanceAttribute(AttributeName);
		}
    }

    internal sealed class LinkAttributeDependency : ExtendedListeningDependencyBase
    {
        public override void AddArguments()
        {
            base.AddArguments();
            IDataObjectManagement parent =
                DataObject.Parent as IDataObjectManagement;
            // The placeholder is removed first, so the LinkedAttribute below can take its tag in
            // the same parent.
            parent.RemoveAttribute(DataObject.Tag); 
			
			// Arguments[0] is the resolved source path, and it must be a data object.
			DbC.Assert(this, !Arguments[0].IsAttribute, "Link target must be a data object, not an attribute");
			// The runtime types must match exactly; a derived type fails.
			DbC.Assert(this, DataObject.GetType()== Arguments[0].GetType(), "Link target must have same type");
			LinkedAttribute newLinkDataObject = new LinkedAttribute(Arguments[0] as IDataObjectBase, DataObject.Tag, DataObject.Parent);
			parent.AddAttribute(newLinkDataObject);
			
			
			// With no arguments left, the dependency refers only to the link that was already
			// installed.
			Arguments = new IAttribute[0];
        }

        #region run-time methods

        public override void PerformDbCChecks()
        {
        }

        /// <summary>
        /// Always reports itself as calculatable, though Calculate below does nothing.
        /// </summary>
        public override bool Calculatable()
        {
            return true;
        }

        public override void Calculate(object sender)
        {
        }

        #endregion

    }
}
