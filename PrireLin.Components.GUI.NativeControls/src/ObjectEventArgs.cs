using System;


namespace PrireLin.Components.GUI.NativeControls
	{
	/// <summary>
	/// Provides a EventArgs that includes an attached object.
	/// </summary>
	public class ObjectEventArgs : EventArgs
		{
        #region Fields

        public static readonly ObjectEventArgs Empty=new ObjectEventArgs(null);
        public object Object;

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ObjectEventArgs"/> class.
		/// </summary>
		/// <param name="passedObject">The passed object.</param>
		public ObjectEventArgs(object passedObject)
			{
			this.Object=passedObject;
			}

		#endregion


        #region Methods

        public override bool Equals (object obj)
            {
            // Defers to the static overload, so a non-ObjectEventArgs argument compares as
            // unequal.
            return ObjectEventArgs.Equals(this,obj as ObjectEventArgs);
            }

        public override int GetHashCode ()
            {
            // A null Object hashes to zero, matching Equals, which treats two null Objects as
            // equal.
            int lHashCode=0;
            if (this.Object!=null)
                {
                lHashCode^=this.Object.GetHashCode();
                }
			return lHashCode;
            }

        public static bool Equals (ObjectEventArgs objA,ObjectEventArgs objB)
            {
			// One object is not an ObjectEventArgs?
			if (objA==null||objB==null)
				{
				// A null on either side is unequal, even when both are null.
				return false;
				}
			
			// Both objects are empty?
			if (objA.Object==null)
				{
				return objB.Object==null;
				}
			// Defer equality test to the contained object
			else
				{
				// Uses the contained object's own Equals, not reference identity.
				return objA.Object.Equals(objB.Object);
				}
            }

		#endregion
		}


	/// <summary>
	/// Provides a EventArgs that includes an attached object.
	/// </summary>
	public class NestedObjectEventArgs : ObjectEventArgs
		{
		#region Fields

		public ObjectEventArgs NestedArgs;

		#endregion


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="NestedObjectEventArgs"/> class.
		/// </summary>
		/// <param name="passedObject">The passed object.</param>
		public NestedObjectEventArgs(object passedObject,ObjectEventArgs nestedArgs):
			base(passedObject)
			{
			this.NestedArgs=nestedArgs;
			}

		#endregion


        #region Methods

		/// <summary>
		/// True when the chain of nested args holds exactly these objects, outermost first,
		/// compared by reference.
		/// </summary>
		public bool RepresentsObjectStack (params object[] objectStack)
			{
			// Empty stack?
			if (objectStack==null||objectStack.Length==0)
				{
				// This has no object and no nested args?
				return (this.Object==null&&this.NestedArgs==null);
				}
			
			// Find the inner-most object
			ObjectEventArgs lCurrent=this;
			
			// Compare all objects in the passed stack
			int lStackDepth=0;
			// The loop stops on whichever runs out first, the stack or the chain; the final check
			// decides whether both ran out together.
			while (lStackDepth<objectStack.Length&&lCurrent!=null)
				{
				// Check objects
				if (lCurrent.Object!=objectStack[lStackDepth])
					{
					return false;
					}
				
				// Look deeper
				lStackDepth++;
				NestedObjectEventArgs lNestedArgs=lCurrent as NestedObjectEventArgs;
				if (lNestedArgs!=null)
					{
					lCurrent=lNestedArgs.NestedArgs;
					}
				else
					{
					// A plain ObjectEventArgs ends the chain, even though it has no NestedArgs
					// field.
					lCurrent=null;
					}
				}
			
			// Both collections have and the same number of entries?
			return (lStackDepth==objectStack.Length&&lCurrent==null);
			}

		/// <summary>
		/// Follows NestedArgs down to the deepest args; returns this when nothing is nested.
		/// </summary>
		public ObjectEventArgs InnermostArgs ()
			{
			// Find the inner-most object
			ObjectEventArgs lCurrent=this;
			while (true)
				{
				NestedObjectEventArgs lNestedObjectEventArgs=lCurrent as NestedObjectEventArgs;
				// Stops at a plain ObjectEventArgs or at a nested one with no further args, so the
				// result is never null.
				if (lNestedObjectEventArgs==null||lNestedObjectEventArgs.NestedArgs==null)
					{
					break;
					}
				lCurrent=lNestedObjectEventArgs.NestedArgs;
				}
			
			return lCurrent;
			}

        /// <summary>
        /// Compares level by level with value equality, so chains of different depth are unequal.
        /// </summary>
        public override bool Equals (object obj)
            {
			// Cast to a base arg type
			ObjectEventArgs lCurrentA=this;
			ObjectEventArgs lCurrentB=obj as ObjectEventArgs;
			
			// Step through both objects hierarchies while they contain the same objects
			while (lCurrentA!=null&&lCurrentB!=null)
				{
				// Ensure this is the same object
				if (!ObjectEventArgs.Equals(lCurrentA,lCurrentB))
					{
					return false;
					}
				
				// Burrow a level
				NestedObjectEventArgs lNestedA=lCurrentA as NestedObjectEventArgs;
				if (lNestedA!=null)
					{
					lCurrentA=lNestedA.NestedArgs;
					}
				else
					{
					lCurrentA=null;
					}
				NestedObjectEventArgs lNestedB=lCurrentB as NestedObjectEventArgs;
				if (lNestedB!=null)
					{
					lCurrentB=lNestedB.NestedArgs;
					}
				else
					{
					lCurrentB=null;
					}
				}
			
			// Both exhausted to the same depth?
			return (lCurrentA==null&&lCurrentB==null);
            }

        public override int GetHashCode ()
            {
            // XOR folding lets chains with the same objects on different levels share a hash;
            // Equals still tells them apart.
            int lHashCode=base.GetHashCode();
            if (this.NestedArgs!=null)
                {
                lHashCode^=this.NestedArgs.GetHashCode();
                }
			return lHashCode;
            }

		#endregion
		}
	}
