/*
 * Represents a record whose members are the data objects in its tree node and all of its subnodes,
 * and maps record-level values and flags onto those members. Reading VariantValue or DefaultValue
 * collects the member values into a RecordValue keyed by each member's path. Writing one walks the
 * entries of a RecordValue, looks up each key with Treenode.FindDataObject and writes that member.
 * Member lists come from a depth-first walk, and the full list is cached after it is first built.
 * Decorate decorates the record itself, then copies its device flags to every member, then calls
 * the four-argument Decorate hook.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects.Framework;

using BrinoLin.Infrastructure.DesignByContract;

using PrireLin.DataTypes;

using BrinoLin.Infrastructure.Logging;

namespace PrireLin.Frameworks.DataObjects.Framework
{
  public abstract class ComplexRecordDataObjectBase : RecordDataObjectBase

  {
    #region Fields

    /// <summary>
    /// Cache of every member, including session-only and master-only ones. The first
    /// GetAllDataObjects(true) call fills it, and it is assigned only while still null.
    /// </summary>
    private RecordMemberCollectionEntry[] _recordMembers;

    #endregion

    #region Constructors

    protected ComplexRecordDataObjectBase() { }

    #endregion

    #region DataObjectContainerBase Members

    /// <summary>
    /// Hook for subclasses, called last by the five-argument Decorate once the record and its
    /// members are decorated; it does nothing by default.
    /// </summary>
    public virtual void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession) { }

    public override void Decorate(string name, bool forceInternal, DecorationFinishedHandler initializationFinished, bool isSession, IDictionary moduleConfig)
    {
      DataObjectContainerBase.DecorateObject(this, name, forceInternal, initializationFinished, isSession, moduleConfig);
      // propagate flags to record members that match recordFlags
      if (IsDeviceParameter)
      {
        // UpDownloadVisitor skips objects marked IsVirtualDeviceParameter, so it collects this
        // record rather than each of its members.
        bool isDeviceWritable = IsDeviceWritable;
        foreach (RecordMemberCollectionEntry entry in GetAllDataObjects())
        {
          entry.DataObject.IsDeviceParameter = true;
          entry.DataObject.IsDeviceWritable = isDeviceWritable;
          entry.DataObject.IsVirtualDeviceParameter = true;
        }
      }
      Decorate(name, forceInternal, initializationFinished, isSession);
    }

    protected internal sealed override void SetVariantValue(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
    {
      // The flag catches a member write that calls back into this setter; it is reset even when an
      // exception is thrown.
      if (_writingVariantValue)
        DbC.Fail(typeof(RecordDataObjectBase), "Recursion in " + GetType() + ".set_VariantValue detected!");
      _writingVariantValue = true;
      try
      {
      LogTrace.Method.Enter(this, "VariantValue_set", value);
      // The flags and the old value are captured before any member is written, so the test below
      // compares the record as it was before the write.
      EDataObjectFlags flagsBefore = ((IFlagsProvider)this).FlagsEnum;
      CoDIAValue old = VariantValue;
      RecordValue values = value as RecordValue;
      DbC.Require(this, values != null, "Value is not a RecordValue");
      // Keys are member paths in the form the getter produces; members not named in the value keep
      // their current values.
      foreach (DictionaryEntry entry in values.Value)
        (Treenode.FindDataObject(entry.Key as string) as IDataObjectBase).VariantValue = entry.Value as CoDIAValue;
      // Observers fire once for the record, after all members are written; the change flag is true
      // when the old record value does not equal the value passed in.
      WriteChecksAndFireObservers(!old.Equals(value), flagsBefore, flagsToSet, flagsToReset);
      }
      finally
      {
        _writingVariantValue = false;
      }
    }

    public sealed override CoDIAValue VariantValue
    {
      get
      {
        // A member read that calls back into this getter fails the contract check instead of
        // recursing.
        if (_readingVariantValue)
          DbC.Fail(typeof(RecordDataObjectBase), "Recursion in " + GetType() + ".get_VariantValue detected!");
        _readingVariantValue = true;
        RecordValue recordValue = new RecordValue();
        // Only members instantiated both in the device model and in the session are included, so
        // session-only and master-only members are left out; this filtered list is rebuilt on
        // every read.
        RecordMemberCollectionEntry[] dataObjects = GetAllDataObjects(false);
        foreach (RecordMemberCollectionEntry dataObjectEntry in dataObjects)
          recordValue.Add(dataObjectEntry.Path.ToString(), dataObjectEntry.DataObject.VariantValue);
        _readingVariantValue = false;
        return recordValue;
      }
      set
      {
        SetVariantValue(value, EDataObjectFlags.None, EDataObjectFlags.None);
      }
    }

    public sealed override CoDIAValue InitialVariantValue
    {
      set 
      {
        // Writes each named member's InitialVariantValue by path, with no record-level change
        // check.
        RecordValue recordValues = value as RecordValue;
        foreach (DictionaryEntry entry in recordValues.Value)
          (Treenode.FindDataObject(entry.Key as string) as IDataObjectBase).InitialVariantValue = entry.Value as CoDIAValue;
      }
    }

    /// <summary>
    /// Passes the value and flags to each named member in turn; unlike SetVariantValue, it sets no
    /// recursion flag and does not call WriteChecksAndFireObservers for the record.
    /// </summary>
    public sealed override void SetVariantValueAndFlags(CoDIAValue value, EDataObjectFlags flagsToSet, EDataObjectFlags flagsToReset)
    {
      RecordValue values = value as RecordValue;
      foreach (DictionaryEntry entry in values.Value)
        (Treenode.FindDataObject(entry.Key as string) as IDataObjectBase).SetVariantValueAndFlags(entry.Value as CoDIAValue, flagsToSet, flagsToReset);
    }

    public sealed override CoDIAValue DefaultValue
    {
      get
      {
        RecordValue recordValue = new RecordValue();
        // Uses the full cached member list, so the default record also holds session-only and
        // master-only members, unlike VariantValue.
        RecordMemberCollectionEntry[] dataObjects = GetAllDataObjects();
        foreach (RecordMemberCollectionEntry dataObjectEntry in dataObjects)
          recordValue.Add(dataObjectEntry.Path.ToString(), dataObjectEntry.DataObject.DefaultValue);
        return recordValue;
      }
      set
      {
        RecordValue values = value as RecordValue;
        foreach (DictionaryEntry entry in values.Value)
          (Treenode.FindDataObject(entry.Key as string) as IDataObjectBase).DefaultValue = entry.Value as CoDIAValue;
        // Once the members are written, the whole record value is also stored through the base
        // setter.
        base.DefaultValue = value;
      }
    }

    public override bool RecordIsWriteCommandActive
    {
      // Like the other Record flag properties below, the getter reports the record's own flag,
      // while the setter pushes the value to every member, including session-only and master-only
      // ones.
      get { return IsWriteCommandActive; }
      set
      {
        RecordMemberCollectionEntry[] dataObjects = GetAllDataObjects();
        foreach (RecordMemberCollectionEntry dataObjectEntry in dataObjects)
          dataObjectEntry.DataObject.IsWriteCommandActive = value;
      }
    }

    public override bool RecordIsSourceSynchronized
    {
      get { return IsSourceSynchronized; }
      set
      {
        RecordMemberCollectionEntry[] dataObjects = GetAllDataObjects();
        foreach (RecordMemberCollectionEntry dataObjectEntry in dataObjects)
          dataObjectEntry.DataObject.IsSourceSynchronized = value;
        // only record itself may become synchronized, record members may become unsynchronized again
        DbC.Assert(this, IsSourceSynchronized == value, "RecordIsSourceSynchronized_set failed");
      }
    }

    public override bool RecordIsNotApplicable
    {
      get { return IsNotApplicable; }
      set
      {
        RecordMemberCollectionEntry[] dataObjects = GetAllDataObjects();
        foreach (RecordMemberCollectionEntry dataObjectEntry in dataObjects)
          dataObjectEntry.DataObject.IsNotApplicable = value;
      }
    }

    public override bool RecordIsDAWritable
    {
      get { return IsDAWritable; }
      set
      {
        RecordMemberCollectionEntry[] dataObjects = GetAllDataObjects();
        foreach (RecordMemberCollectionEntry dataObjectEntry in dataObjects)
          dataObjectEntry.DataObject.IsDAWritable = value;
      }
    }

    private RecordMemberCollectionEntry[] GetAllDataObjects()
    {
      return GetAllDataObjects(true);
    }

    /// <summary>
    /// Example: with false, a new filtered array is built on each call and the cache is left
    /// untouched; with true, the first call fills _recordMembers and every later call returns that
    /// same array.
    /// </summary>
    private RecordMemberCollectionEntry[] GetAllDataObjects(Boolean includeSessionOnlyAndMasterOnlyDataObjects)
    {
      // returned cached records if DataObjects are guaranteed to be not changed
      if (_recordMembers == null || !includeSessionOnlyAndMasterOnlyDataObjects)
      {
        List<RecordMemberCollectionEntry> list = new List<RecordMemberCollectionEntry>();
        InternalGetAllDataObjects(list, Treenode, DataObjectReferenceValue.DefaultInstance, includeSessionOnlyAndMasterOnlyDataObjects);
        if (!includeSessionOnlyAndMasterOnlyDataObjects)
          return list.ToArray();
        _recordMembers = list.ToArray();
      }
      return _recordMembers;
    }

    /// <summary>
    /// Walks depth first, adding a node's own data objects before those of its subnodes. Each path
    /// extends the parent path by the subnode or object name, so a member X under subnode S gets
    /// the root path extended by S and then by X.
    /// </summary>
    private void InternalGetAllDataObjects(IList<RecordMemberCollectionEntry> list, IDataObjectTreeNode tree, DataObjectReferenceValue path, Boolean includeSessionOnlyAndMasterOnlyDataObjects)
    {
      // add this subtree
      foreach (IDataObjectBase d in tree.DataObjects)
        if (includeSessionOnlyAndMasterOnlyDataObjects || (d.InstantiateInDeviceModel && d.InstantiateInSession))
          list.Add(new RecordMemberCollectionEntry(d, new DataObjectReferenceValue(path, d.Name)));
      // iterate all subtrees
      foreach (IDataObjectTreeNode dotn in tree.Subnodes)
        InternalGetAllDataObjects(list, dotn, new DataObjectReferenceValue(path, dotn.Name), includeSessionOnlyAndMasterOnlyDataObjects);
    }

    /// <summary>
    /// Refresh causes added to the record are forwarded to every member, and each member is cast to
    /// IRefreshRelation to receive them.
    /// </summary>
    protected override void PropagateAddRootRefreshCauseToRecordMembers(IAttribute cause)
    {
      foreach (RecordMemberCollectionEntry rec in GetAllDataObjects())
        (rec.DataObject as IRefreshRelation).AddRefreshCause(cause);
    }

    protected override void PropagateRemoveRootRefreshCauseToRecordMembers(IAttribute cause)
    {
      foreach (RecordMemberCollectionEntry rec in GetAllDataObjects())
        (rec.DataObject as IRefreshRelation).RemoveRefreshCause(cause);
    }
    #endregion

    #region RecordMemberCollectionEntry

    /// <summary>
    /// Pairs a member with its path relative to the record's tree node; the string form of the path
    /// is the key used in RecordValue.
    /// </summary>
    private class RecordMemberCollectionEntry
    {
      #region Fields

      public readonly IDataObjectBase DataObject;
      public readonly DataObjectReferenceValue Path;

      #endregion

      #region Constructor

      public RecordMemberCollectionEntry(IDataObjectBase dataObject, DataObjectReferenceValue path)
      {
        DataObject = dataObject;
        Path = path;
      }

      #endregion
    }
    #endregion
  }
}
