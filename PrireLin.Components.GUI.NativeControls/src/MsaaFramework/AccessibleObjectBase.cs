using System;
using System.Windows.Forms;

namespace PrireLin.Components.GUI.NativeControls.MsaaFramework
{
	/// <summary>
    /// Represents a base implementation of <see cref="AccessibleObject"/> for objects that do
    /// not contain other accessible objects.
	/// </summary>
    public abstract class AccessibleObjectBase : AccessibleObject
    {
		/// <summary>
		/// Without a parent, notifications are dropped and calls run on the calling thread.
		/// </summary>
		private AccessibleContainerObject parent;
	
	    protected AccessibleObjectBase()
	    {
	
	    }
	
	    public void SetParent(AccessibleContainerObject parent)
	    {
		    this.parent = parent;
	    }
	
		/// <summary>
		/// Leaf objects hold no clients of their own, so the parent's container raises the event on
		/// their behalf.
		/// </summary>
		public virtual void NotifyClients(AccessibleEvents changeEvent)
		{
			// Delegate up the hierarchy if there is a parent.
			if (this.parent != null)
				this.parent.ChildNotifyClients(this, changeEvent);
		}
	
        /// <summary>
        /// Returns the control whose thread owns the accessibility tree, or null when there is no
        /// parent.
        /// </summary>
        protected virtual Control InvokeControl
        {
		    get
		    {
			    if (this.parent != null)
				    return this.parent.InvokeControl;
			    else
				    return null;
		    }
        }
	
		public override AccessibleObject Parent
		{
			get
			{
				// Defer to the parent for the actual value.
				if (this.parent == null)
					return null;
				return this.parent.AccessibilityInstance;
			}
		}
        
	    #region Navigation
	
        /// <summary>
        /// Sealed so that navigation always marshals onto the control's thread first. Derived
        /// classes customise only NavigateCore.
        /// </summary>
        public sealed override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
			Control control = this.InvokeControl;
			// A leaf can still report first and last children through NavigateCore. Sibling and
			// direction moves are answered by the parent container.
			if ((navdir == AccessibleNavigation.FirstChild) ||
				(navdir == AccessibleNavigation.LastChild))
            {
				// Invoke the delegate for any code specific to this navigation instance.
				if ((control != null) && control.InvokeRequired)
						return (AccessibleObject)control.Invoke(new AccessibleDelegates.Navigate(this.NavigateCore), new object[] { navdir });
					else
						return this.NavigateCore(navdir);
            }
            else
            {
				// Always call the handler for this type of navigation, we have no choice.
				if ((control != null) && control.InvokeRequired)
					return (AccessibleObject)control.Invoke(new AccessibleDelegates.Navigate(this.NavigateFramework), new object[] { navdir });
				else
					return this.NavigateFramework(navdir);
			    
	        }
        }

		/// <summary>
		/// Navigates basic components of a composite control.
		/// </summary>
        private AccessibleObject NavigateFramework(AccessibleNavigation navdir)
        {
			if (this.parent == null)
				return null;
			return this.parent.ChildNavigate(this, navdir);
        }
	
		/// <summary>
		/// Override this method to perform specialized navigation.
		/// </summary>
		protected virtual AccessibleObject NavigateCore(AccessibleNavigation navdir)
		{
			// The default returns what AccessibleObject.Navigate yields.
			return base.Navigate(navdir);
		}
		#endregion
    }
}
