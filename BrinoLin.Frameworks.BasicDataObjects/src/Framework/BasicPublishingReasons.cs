//////////////////////////////////////////////////////////////////////////////
// CLASS NAME:	    BasicPublishingReasons    
//
// DESCRIPTION:     Implementation of the IBasicPublishingReasons. Used to
//                  notify subscribers and other stages how objects have changed
//                  or why a TreeNode has changed.
//              
//////////////////////////////////////////////////////////////////////////////

using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.BasicDataObjects.Framework
{
	/// <summary>
	/// Holds a set of change reasons as bit flags. Each property reads or sets one bit without
	/// touching the others, so reasons combine. For example, ConstValueChangedWritten has both
	/// ValueWritten and ValueChanged true, with mask 0x03.
	/// </summary>
	public class BasicPublishingReasons : IBasicPublishingReasons
	{
		/// <summary>
		/// Each member is a distinct power of two, so reasons combine with | and are tested with
		/// &amp;. A new reason needs the next free bit, 0x20.
		/// </summary>
		[Flags]
		private enum EPublishingReasons
		{
			None             = 0x00,
			ValueWritten     = 0x01,
			ValueChanged     = 0x02,
			FlagsChanged     = 0x04,
			TransactionFinished = 0x08,
		    DatasetStable    = 0x10,
		}

		private EPublishingReasons _bitmask;
		/// <summary>
		/// Shared preset instances. Their setters and Reset still work on them, so changing one
		/// would change it for every holder. The public constructor gives a fresh, empty instance
		/// for building a mask.
		/// </summary>
		public static readonly IBasicPublishingReasons ConstFlagsChanged = new BasicPublishingReasons(EPublishingReasons.FlagsChanged);
		public static readonly IBasicPublishingReasons ConstValueChanged = new BasicPublishingReasons(EPublishingReasons.ValueChanged);
		public static readonly IBasicPublishingReasons ConstValueWritten = new BasicPublishingReasons(EPublishingReasons.ValueWritten);
		public static readonly IBasicPublishingReasons ConstValueChangedWritten = new BasicPublishingReasons(EPublishingReasons.ValueWritten | EPublishingReasons.ValueChanged);
		public static readonly IBasicPublishingReasons ConstTransactionFinished = new BasicPublishingReasons(EPublishingReasons.TransactionFinished);     
        public static readonly IBasicPublishingReasons ConstDatasetStable       = new BasicPublishingReasons(EPublishingReasons.DatasetStable);

		#region Constructors
		public BasicPublishingReasons()
		{
			_bitmask = EPublishingReasons.None;
		}

		private BasicPublishingReasons(EPublishingReasons bitmask)
		{
			_bitmask = bitmask;
		}
		#endregion


		#region IBasicPublishingReasons Members
		/// <summary>
		/// Clears all reasons so the instance can be reused; NoneSet returns true afterwards.
		/// </summary>
		public void Reset()
		{
			_bitmask = EPublishingReasons.None;
		}

		public bool NoneSet()
		{
			return (_bitmask == EPublishingReasons.None);
		}

		#region Reason Flags
		public bool ValueWritten
		{	// The value of the dataobject has been written
			get
			{
				return ((_bitmask & EPublishingReasons.ValueWritten) != 0);
			}
			set
			{
				// Setting true ORs the bit in. Setting false clears only this bit with AND NOT, so
				// a mask of 0x03 becomes 0x01.
				if (value)
				{
					_bitmask |= EPublishingReasons.ValueWritten;
				}
				else
				{
					_bitmask &= ~EPublishingReasons.ValueWritten;
				}
			}
		}

		public bool ValueChanged
		{	// The value of the dataobject has changed
			get
			{
				return ((_bitmask & EPublishingReasons.ValueChanged) != 0);
			}
			set
			{
				if (value)
				{
					_bitmask |= EPublishingReasons.ValueChanged;
				}
				else
				{
					_bitmask &= ~EPublishingReasons.ValueChanged;
				}
			}
		}
        
        public bool FlagsChanged
		{	// IBasicFlags have changed
			get
			{
				return ((_bitmask & EPublishingReasons.FlagsChanged) != 0);
			}
			set
			{
				if (value)
				{
					_bitmask |= EPublishingReasons.FlagsChanged;
				}
				else
				{
					_bitmask &= ~EPublishingReasons.FlagsChanged;
				}
			}
		}
        
        public bool TransactionFinished
		{	
			get
			{
				return ((_bitmask & EPublishingReasons.TransactionFinished) != 0);
			}
			set
			{
				if (value)
				{
					_bitmask |= EPublishingReasons.TransactionFinished;
				}
				else
				{
					_bitmask &= ~EPublishingReasons.TransactionFinished;
				}
			}
		}
        
        public bool DatasetStable
		{	
			get
			{
				return ((_bitmask & EPublishingReasons.DatasetStable) != 0);
			}
			set
			{
				if (value)
				{
					_bitmask |= EPublishingReasons.DatasetStable;
				}
				else
				{
					_bitmask &= ~EPublishingReasons.DatasetStable;
				}
			}
		}
		#endregion
		
		#endregion

		/// <summary>
		/// Two instances are equal when their masks are equal, so a fresh instance with only
		/// ValueChanged set equals ConstValueChanged. An instance of a derived type never equals a
		/// base instance, because the runtime types must match.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ((obj != null) && (this.GetType() == obj.GetType()))
			{
				BasicPublishingReasons ValToCompar = obj as BasicPublishingReasons;
				
				if (_bitmask == ValToCompar._bitmask)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Hashes the mask, so equal instances always get equal hash codes.
		/// </summary>
		public override int GetHashCode()
		{
			return _bitmask.GetHashCode();
		}
	}
}
