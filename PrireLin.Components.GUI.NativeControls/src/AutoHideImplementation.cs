using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace PrireLin.Components.GUI.NativeControls
{
	/// <summary>
	/// This class adds the behavior of hiding a control if the container does not 
	/// contain visible children.
	/// </summary>
	/// <remarks>You can exclude static controls from being hidden. Example: In case you
	/// want to have your <see cref="GroupBox"/> hide if the container does not contain
	/// any additional visible child controls, you can add the <see cref="Label"/>
	/// (that you usually have in the <see cref="GroupBox"/>) to the static controls.
	/// <para>
	/// Note, that the static controls must be children of the control container, but
	/// do not have to be the direct children of the owner.
	/// In other words: Controls in nested controls containers (e.g. <see cref="Panel"/>)
	/// are not automatically hidden.
	/// </para></remarks>
	public class AutoHideImplementation
	{
		/// <summary>
		/// Holds the static controls that are left out of the visibility check. Every change
		/// notifies the owner, which re-runs layout only while auto-hide is enabled.
		/// </summary>
		public class ControlCollection : CollectionBase
		{
			private AutoHideImplementation owner;
			internal ControlCollection(AutoHideImplementation owner)
			{
				this.owner = owner;
			}

			public virtual bool IsFixed
			{
				get { return false; }
			}

			public virtual bool IsReadOnly
			{
				get { return false; }
			}

			public virtual System.Windows.Forms.Control this[int index]
			{
				get
				{
					return ((System.Windows.Forms.Control)(List[index]));
				}
				set
				{
					List[index] = value;
				}
			}

			public virtual System.Int32 IndexOf(System.Windows.Forms.Control item)
			{
				return List.IndexOf(item);
			}

			public virtual int Add(System.Windows.Forms.Control item)
			{
				return List.Add(item);
			}

			public virtual void Remove(System.Windows.Forms.Control item)
			{
				List.Remove(item);
			}

			public virtual void CopyTo(System.Array array, int index)
			{
				List.CopyTo(array, index);
			}

			public virtual void AddRange(ControlCollection collection)
			{
				if (collection != null)
				{
					// This goes through InnerList, so the per-item insert hook does not fire and a
					// single notification covers the whole range. A null argument adds nothing.
					InnerList.AddRange(collection);
					owner.ControlCollectionChanged(null);
				}
			}

			public virtual void AddRange(System.Windows.Forms.Control[] collection)
			{
				if (collection != null)
				{
					InnerList.AddRange(collection);
					owner.ControlCollectionChanged(null);
				}
			}

			public virtual bool Contains(System.Windows.Forms.Control item)
			{
				return List.Contains(item);
			}

			public virtual void Insert(int index, System.Windows.Forms.Control item)
			{
				List.Insert(index, item);
			}

			protected override void OnInsertComplete(int index, object value)
			{
				base.OnInsertComplete(index, value);
				owner.ControlCollectionChanged(new ControlEventArgs(value as Control));
			}

			protected override void OnClearComplete()
			{
				base.OnClearComplete();
				owner.ControlCollectionChanged(null);
			}

			protected override void OnRemoveComplete(int index, object value)
			{
				base.OnRemoveComplete(index, value);
				owner.ControlCollectionChanged(new ControlEventArgs(value as Control));
			}

			protected override void OnSetComplete(int index, object oldValue, object newValue)
			{
				base.OnSetComplete(index, oldValue, newValue);
				owner.ControlCollectionChanged(new ControlEventArgs(newValue as Control));
			}

			/// <summary>
			/// A null entry is rejected with InvalidOperationException, not ArgumentNullException.
			/// </summary>
			protected override void OnValidate(object value)
			{
				if (value == null)
					throw new InvalidOperationException("Adding a NULL value is not alllowed!");
				base.OnValidate(value);
			}
		}

		private Control owner;
		private Control controlContainer;
		private bool enabled;

		private bool manualLayoutHandling;

		private AutoHideImplementation.ControlCollection staticControls;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner"></param>
		public AutoHideImplementation(Control owner)
			: this(owner, owner, null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="staticControls"></param>
		public AutoHideImplementation(Control owner, Control[] staticControls)
			: this(owner, owner, staticControls)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="controlContainer"></param>
		public AutoHideImplementation(Control owner, Control controlContainer)
			: this(owner, controlContainer, null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">The Control to hide</param>
		/// <param name="controlContainer">The Control that contains controls to this instance.</param>
		/// <param name="staticControls">Static controls that are not taken into respect when hiding 
		/// the owner.
		/// </param>
		public AutoHideImplementation(Control owner, Control controlContainer, Control[] staticControls)
		{
			this.owner = owner;
			this.controlContainer = controlContainer;
			this.staticControls = new ControlCollection(this);
			// enabled is still false here, so this fills the list without subscribing to events or
			// triggering layout. A null array leaves the list empty.
			this.staticControls.AddRange(staticControls);
		}

		private void ControlContainer_Layout(object sender, LayoutEventArgs e)
		{
			if (Enabled)
			{
				bool visible = false;
				// Only direct children of the container are scanned, not nested ones. If none of
				// them count, including when the container is empty, the owner is hidden. With the
				// single-argument constructor, owner and container are the same control.
				foreach (Control c in controlContainer.Controls)
				{
					if (!staticControls.Contains(c) && DotNetEnvironment.IsControlVisible(c))
					{
						visible = true;
						break;
					}
				}
				this.owner.Visible = visible;
			}
		}

		private void ControlContainer_VisibleChanged(object sender, EventArgs e)
		{
			// The check re-runs only when the container becomes visible; hiding it changes nothing
			// here.
			if (controlContainer.Visible)
			{
				ControlContainer_Layout(this, new LayoutEventArgs(controlContainer, "Visible"));
			}
		}

		/// <summary>
		/// Control that is beeing hidden/shown if the control container contains
		/// visible controls.
		/// </summary>
		public Control Owner
		{
			get { return this.owner; }
		}

		/// <summary>
		/// Static controls that won't participate in the auto-hide evaluation.
		/// </summary>
		/// <remarks>You have to add all controls.</remarks>
		public AutoHideImplementation.ControlCollection StaticControls
		{
			get { return this.staticControls; }
		}

		/// <summary>
		/// Allows handling of manual layout calls. Defaults to false.
		/// </summary>
		/// <remarks>
		/// Calls on <see cref="OnLayout(LayoutEventArgs)"/> allow you to execute the 
		/// auto-hide-implementation manually.
		/// (Use-case: Called by the owner in a manually implemented layout logic.)
		/// </remarks>
		public bool ManualLayoutHandling
		{
			get
			{
				return this.manualLayoutHandling;
			}
			set
			{
				if (value != this.manualLayoutHandling)
				{
					// Handlers are detached using the old state before the new one is stored. This
					// removes them only if they were attached and never adds them twice. These
					// conditions must mirror the ones in Enabled.
					if (!this.manualLayoutHandling && this.enabled)
					{
						this.controlContainer.Layout -= this.ControlContainer_Layout;
						if (!(this.controlContainer is ScrollableControl))
						{
							this.controlContainer.VisibleChanged -= this.ControlContainer_VisibleChanged;
						}
					}
					this.manualLayoutHandling = value;
					if (!this.manualLayoutHandling && this.enabled)
					{
						this.controlContainer.Layout += this.ControlContainer_Layout;
						if (!(this.controlContainer is ScrollableControl))
						{
							this.controlContainer.VisibleChanged += this.ControlContainer_VisibleChanged;
						}
						// This evaluates directly here instead of going through PerformLayout.
						ControlContainer_Layout(this, new LayoutEventArgs(this.owner, "Visible"));
					}
				}
			}
		}

		/// <summary>
		/// Activates the function of the auto-hide.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if (value != this.enabled)
				{
					// Disabling leaves the owner's Visible as it was last set; nothing restores
					// it.
					if (this.enabled && !this.manualLayoutHandling)
					{
						this.controlContainer.Layout -= this.ControlContainer_Layout;
						if (!(this.controlContainer is ScrollableControl))
						{
							this.controlContainer.VisibleChanged -= this.ControlContainer_VisibleChanged;
						}
					}
					this.enabled = value;
					if (this.enabled)
					{
						// In manual mode, the layout pass below reaches the evaluation only if the
						// caller's layout logic calls OnLayout.
						if (!this.manualLayoutHandling)
						{
							this.controlContainer.Layout += this.ControlContainer_Layout;
							if (!(this.controlContainer is ScrollableControl))
							{
								this.controlContainer.VisibleChanged += this.ControlContainer_VisibleChanged;
							}
						}
						// trigger an update
						controlContainer.PerformLayout(this.owner, "AutoHide");
					}
				}
			}
		}

		internal void ControlCollectionChanged(ControlEventArgs e)
		{
			if (this.enabled)
			{
				// This runs only while enabled, and then a change to the static controls forces a
				// layout pass of the container.
				this.controlContainer.PerformLayout(this.owner, "AutoHideStaticControls");
			}
		}

		/// <summary>
		/// Call this method when performing manual layout logic.<br />
		/// This is the replacement for the layout call in auto layout handling.
		/// <see cref="ManualLayoutHandling"/>
		/// </summary>
		/// <param name="e"></param>
		public void OnLayout(LayoutEventArgs e)
		{
			// This runs the same check as the Layout handler whatever ManualLayoutHandling is set
			// to, but it still does nothing while Enabled is false.
			ControlContainer_Layout(this.owner, e);
		}
	}
}
