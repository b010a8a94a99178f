/*
 * Records why a data object change is being published, as a set of independent bits held in one
 * private flags enum value. Subscribers read each reason through its own boolean property. Objects
 * made with the public constructor can be changed and start with no bits set. Each property setter
 * adds or clears only its own bit and leaves the others alone. The static fields hold pre-combined
 * instances built with the locked flag, so every setter and Reset on them fails the contract
 * assertion, and they can be passed around as shared constants. Equality and hashing depend only
 * on the bit set.
 */
using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  /// <summary>
  /// Class for specifying the reason for publishing a data object change, used in <see cref="SyncPublisherBase.FireSubscriber"/>
  /// </summary>
  public class PublishingReasons : IPublishingReasons
  {
    #region internal constants and constructors

    /// <summary>
    /// Each member is a distinct bit, so reasons combine with bitwise OR; None is zero, and NoneSet
    /// tests for it.
    /// </summary>
    [Flags]
    private enum EPublishingReasons
    {
      None                        = 0x0000,
      ValueChanged                = 0x0002,
      PropagateAddRootRefreshCause= 0x0004,
      PropagateRemoveRefreshCause = 0x0008,
      /// <summary>
      /// RefreshDesired and NoRefreshDesired are separate bits, so nothing in this class stops both
      /// from being set at once; each property reports only its own bit.
      /// </summary>
      RefreshDesired              = 0x0400,
      NoRefreshDesired            = 0x0800,
      FlagsChanged                = 0x1000,
      AddAlgorithmSubscriber      = 0x2000,
      RemoveAlgorithmSubscriber   = 0x4000,
      TransactionFinished         = 0x8000,
      DatasetStable               = 0x10000,
      ContextChanged              = 0x20000,
      UnsynchronizedWritten       = 0x40000,
    }

    /// <summary>
    /// Holds the combined reasons. Every getter reads it; every setter, Reset and both constructors
    /// write it.
    /// </summary>
    private EPublishingReasons _bitmask;
    /// <summary>
    /// Set only through the private constructor. Once true, every mutator's DbC assertion fails;
    /// the public constructor leaves it false.
    /// </summary>
    private bool _locked;

    /// <summary>
    /// Shared preset instances, all locked, so one object serves every caller; a caller that needs
    /// a mutable object must construct its own.
    /// </summary>
    public static readonly IPublishingReasons CreateFlagsChanged = new PublishingReasons(EPublishingReasons.FlagsChanged, true);
    /// <summary>
    /// Adds UnsynchronizedWritten to FlagsChanged; the other Unsynchronized presets below follow
    /// the same pattern of adding that bit to a base reason.
    /// </summary>
    public static readonly IPublishingReasons CreateFlagsChangedUnsynchronizedWritten = new PublishingReasons(EPublishingReasons.FlagsChanged|EPublishingReasons.UnsynchronizedWritten, true);
    public static readonly IPublishingReasons CreateValueChanged = new PublishingReasons(EPublishingReasons.ValueChanged, true);
    public static readonly IPublishingReasons CreateValueChangedUnsynchronizedWritten = new PublishingReasons(EPublishingReasons.ValueChanged|EPublishingReasons.UnsynchronizedWritten, true);
    public static readonly IPublishingReasons CreateValueChangedFlagsChanged = new PublishingReasons(EPublishingReasons.ValueChanged|EPublishingReasons.FlagsChanged, true);
    public static readonly IPublishingReasons CreateValueChangedFlagsChangedUnsynchronizedWritten = new PublishingReasons(EPublishingReasons.ValueChanged|EPublishingReasons.FlagsChanged|EPublishingReasons.UnsynchronizedWritten, true);
    public static readonly IPublishingReasons CreateUnsynchronizedWritten = new PublishingReasons(EPublishingReasons.UnsynchronizedWritten, true);
    /// <summary>
    /// Pairs two bits: 0x0004 | 0x0400 gives 0x0404, so both PropagateAddRootRefreshCause and
    /// RefreshDesired read true on this instance.
    /// </summary>
    public static readonly IPublishingReasons CreateRefreshDesired = new PublishingReasons(EPublishingReasons.PropagateAddRootRefreshCause|EPublishingReasons.RefreshDesired, true);
    /// <summary>
    /// Pairs two bits: 0x0008 | 0x0800 gives 0x0808, so both PropagateRemoveRootRefreshCause and
    /// NoRefreshDesired read true.
    /// </summary>
    public static readonly IPublishingReasons CreateRefreshNotDesired = new PublishingReasons(EPublishingReasons.PropagateRemoveRefreshCause|EPublishingReasons.NoRefreshDesired, true);
    public static readonly IPublishingReasons CreatePropagateAddRootRefreshCause = new PublishingReasons(EPublishingReasons.PropagateAddRootRefreshCause, true);
    public static readonly IPublishingReasons CreatePropagateRemoveRootRefreshCause = new PublishingReasons(EPublishingReasons.PropagateRemoveRefreshCause, true);
    public static readonly IPublishingReasons CreateAddAlgorithmSubscriber = new PublishingReasons(EPublishingReasons.AddAlgorithmSubscriber, true);
    public static readonly IPublishingReasons CreateRemoveAlgorithmSubscriber = new PublishingReasons(EPublishingReasons.RemoveAlgorithmSubscriber, true);
    public static readonly IPublishingReasons CreateTransactionFinished = new PublishingReasons(EPublishingReasons.TransactionFinished, true);
    public static readonly IPublishingReasons CreateDatasetStable = new PublishingReasons(EPublishingReasons.DatasetStable, true);
    public static readonly IPublishingReasons CreateContextChanged = new PublishingReasons(EPublishingReasons.ContextChanged, true);
    #endregion

    #region public methods
    /// <summary>
    /// Default constructor
    /// </summary>
    public PublishingReasons()
    {
      // Starts with no reasons; _locked keeps its default of false, so this instance can be
      // changed.
      _bitmask = EPublishingReasons.None;
    }
    
    /// <summary>
    /// Used only by the static presets; the bitmask is stored as given, with no check on which bits
    /// it combines.
    /// </summary>
    private PublishingReasons(EPublishingReasons bitmask, bool locked)
    {
      _bitmask=bitmask;
      _locked=locked;
    }

    /// <summary>
    /// Reset operation, e.g. for using it in the same thread twice.
    /// </summary>
    public void Reset()
    {
      // Presets are shared, so clearing one would change the reason seen by every user of that
      // field; the lock check prevents that.
      DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
      _bitmask = EPublishingReasons.None;
    }

    /// <summary>
    /// True only when no bit is set, for instance right after the public constructor or Reset.
    /// </summary>
    public bool NoneSet()
    {
      return _bitmask == EPublishingReasons.None;
    }

    public bool ValueChanged
    {
      get
      {
        // Masks out the single bit, so other bits in _bitmask don't affect the result.
        return (_bitmask & EPublishingReasons.ValueChanged) != 0;
      }
      set
      {
        // Every setter begins with this check, so the lock guards each bit individually, not just
        // Reset.
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        // Example: with ValueChanged and FlagsChanged set (0x1002), assigning false ANDs with the
        // complement of 0x0002 and leaves 0x1000. Assigning true when the bit is already set
        // leaves the mask unchanged.
        if (value)
          _bitmask |= EPublishingReasons.ValueChanged;
        else
          _bitmask &= ~EPublishingReasons.ValueChanged;
      }
    }

    public bool FlagsChanged 
    {
      get
      {
        return (_bitmask & EPublishingReasons.FlagsChanged) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.FlagsChanged;
        else
          _bitmask &= ~EPublishingReasons.FlagsChanged;
      }
    }
    public bool RefreshDesired
    {
      get
      {
        return (_bitmask & EPublishingReasons.RefreshDesired) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.RefreshDesired;
        else
          _bitmask &= ~EPublishingReasons.RefreshDesired;
      }
    }
    public bool NoRefreshDesired
    {
      get
      {
        return (_bitmask & EPublishingReasons.NoRefreshDesired) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.NoRefreshDesired;
        else
          _bitmask &= ~EPublishingReasons.NoRefreshDesired;
      }
    }
    public bool PropagateAddRootRefreshCause
    {
      get
      {
        return (_bitmask & EPublishingReasons.PropagateAddRootRefreshCause) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.PropagateAddRootRefreshCause;
        else
          _bitmask &= ~EPublishingReasons.PropagateAddRootRefreshCause;
      }
    }
    /// <summary>
    /// Backed by the enum member PropagateRemoveRefreshCause; the property name differs from the
    /// member name.
    /// </summary>
    public bool PropagateRemoveRootRefreshCause
    {
      get
      {
        return (_bitmask & EPublishingReasons.PropagateRemoveRefreshCause) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.PropagateRemoveRefreshCause;
        else
          _bitmask &= ~EPublishingReasons.PropagateRemoveRefreshCause;
      }
    }
    public bool AddAlgorithmSubscriber
    {
      get
      {
        return (_bitmask & EPublishingReasons.AddAlgorithmSubscriber) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.AddAlgorithmSubscriber;
        else
          _bitmask &= ~EPublishingReasons.AddAlgorithmSubscriber;
      }
    }
    public bool RemoveAlgorithmSubscriber
    {
      get
      {
        return (_bitmask & EPublishingReasons.RemoveAlgorithmSubscriber) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.RemoveAlgorithmSubscriber;
        else
          _bitmask &= ~EPublishingReasons.RemoveAlgorithmSubscriber;
      }
    }
    public bool TransactionFinished
    {
      get
      {
        return (_bitmask & EPublishingReasons.TransactionFinished) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.TransactionFinished;
        else
          _bitmask &= ~EPublishingReasons.TransactionFinished;
      }
    }
    public bool DatasetStable
    {
      get
      {
        return (_bitmask & EPublishingReasons.DatasetStable) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.DatasetStable;
        else
          _bitmask &= ~EPublishingReasons.DatasetStable;
      }
    }
    public bool ContextChanged 
    {
      get
      {
        return (_bitmask & EPublishingReasons.ContextChanged) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.ContextChanged;
        else
          _bitmask &= ~EPublishingReasons.ContextChanged;
      }
    }
    public bool UnsynchronizedWritten
    {
      get
      {
        return (_bitmask & EPublishingReasons.UnsynchronizedWritten) != 0;
      }
      set
      {
        DbC.Assert(this, !_locked, "Cannot change locked PublishingReasons object");
        if (value)
          _bitmask |= EPublishingReasons.UnsynchronizedWritten;
        else
          _bitmask &= ~EPublishingReasons.UnsynchronizedWritten;
      }
    }
    #endregion


    #region Overrides of Object.Equals
    /// <summary>
    /// Instances with the same bits compare equal whatever their lock state, so a locked preset
    /// equals a mutable instance carrying the same reasons.
    /// </summary>
    public override bool Equals(object obj)
    {
      // return true, if both objects are equal
      if (obj != null && this.GetType() == obj.GetType())
      {
        // The exact type check above means the cast cannot yield null here; an instance of a
        // derived type never equals a base instance.
        PublishingReasons toCompare = obj as PublishingReasons;
        if (_bitmask == toCompare._bitmask)
          return true;
      }
      return false;
    }

    public override int GetHashCode()
    {
      // Hashes only the bitmask, matching Equals, so equal reason sets land in the same hash
      // bucket.
      return _bitmask.GetHashCode();
    }

    public override string ToString()
    {
      // Because of the Flags attribute, this gives a comma-separated list of set member names,
      // such as "ValueChanged, FlagsChanged", or "None" when no bit is set.
      return _bitmask.ToString();
    }

    #endregion
  }
}
