/*
 * Builds the tree of states that a StateMachine runs over: each state keeps its children in
 * SubStates and a parent link that only the collection's change handler sets. A state finds its
 * machine by walking parent links up to the root, and StateMachine.SetState uses the same links to
 * find the common ancestor before calling OnExit and OnEntry, which raise ExitAction and
 * EntryAction for subscribers. Adding a state to a new SubStates list detaches it from its old
 * one, so each state has at most one parent.
 */
using System;
using System.Collections.Generic;

namespace PrireLin.Components.GUI.NativeControls.Classes
{
    public class StateMachineState
    {
		#region Events
		public event EventHandler<StateMachineStateActionArgs> EntryAction;
        public event EventHandler<StateMachineStateActionArgs> ExitAction;
		#endregion

		#region Variables
		private StateMachineState parent;
		#endregion

        #region Properties
        public object Tag { get; set;  }
		#endregion

		#region Member
        private readonly string name;
        private ObservableCollectionGen<StateMachineState> subStates = new ObservableCollectionGen<StateMachineState>();
		#endregion

		#region Constructor
		public StateMachineState(string name = "")
        {
            // Subscribing here keeps each child's parent link in step with SubStates for the life
            // of this state.
            subStates.CollectionChanged += new EventHandler<ObservableCollectionChangedEventArgs<StateMachineState>>(subStates_CollectionChanged);
            this.name = name;
        }
		#endregion

		#region Public Properties
		public ObservableCollectionGen<StateMachineState> SubStates
        {
            get { return subStates; }
        }

        public StateMachine StateMachine
        {
            get
            {
                // Returns null when the root is a plain StateMachineState, so a state in a
                // detached subtree has no machine and SetState rejects it with an
                // ArgumentException.
                StateMachineState state = this;
                while (state.Parent != null)
                {
                    state = state.Parent;
                }
                return state as StateMachine;
            }
        }

        public string Name { get { return name;  } }
		#endregion

		#region Other Public Properties
		public StateMachineState Parent { get { return parent; } }
		#endregion

		#region Methods
		protected internal virtual void OnEntry(StateMachineStateActionArgs args)
        {
            if (EntryAction != null)
            {
				EntryAction(this, args);
			}
        }

        protected internal virtual void OnExit(StateMachineStateActionArgs args)
        {
            if (ExitAction != null)
            {
				ExitAction(this, args);
			}
        }

        /// <summary>
        /// Checks strict ancestry: a state is not a substate of itself, and a null argument gives
        /// false.
        /// </summary>
        public bool IsSubStateOf(StateMachineState state)
        {
            var parent = Parent;
            while (parent != null)
            {
                if (parent == state)
                {
                    return true;
                }
                parent = parent.Parent;
            }
            return false;
        }		
		#endregion

		#region Event Handler
		void subStates_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<StateMachineState> e)
		{
			if (e.OldItems != null)
			{
				foreach (StateMachineState state in e.OldItems)
				{
					state.parent = null;
				}
			}

			if (e.NewItems != null)
			{
				foreach (StateMachineState state in e.NewItems)
				{
					// If the removal reports the state in OldItems, the old parent's handler
					// clears its parent link, so the new parent is assigned only after that.
					if (state.Parent != null  &&  state.Parent != this)
					{
						state.Parent.SubStates.Remove(state);
					}
					state.parent = this;
				}
			}
		}
		#endregion
        
		#region Override
		public override string ToString()
        {
            return base.ToString() + " > Name: " + (name ?? "<none>");
        }
		#endregion
    }
}
