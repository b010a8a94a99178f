using PrireLin.Frameworks.DataObjects.Framework;
using System;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects.RulesAndDependencies
{
  /// <summary>
  /// Dependencies to perform some action on the target <see cref="IDataObjectBase.DataObject"/> 
  /// when some other object (an argument) publishes a new event (see <see cref="IEventPublishing"/>)
  /// of some kind. If this is the case on this object an action is performed.<br/>
  /// Since its the <see langword="abstract"/> base class of the Argument dependencies it also reflects
  /// all changes on other arguments (with more than one argument). 
  /// </summary>
  /// <typeparam name="T">
  /// Type of the target of the depdendency, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P1">
  /// Type of the first parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P2">
  /// Type of the second parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P3">
  /// Type of the third parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  public abstract class ArgumentListeningDependencyBase<T, P1, P2, P3> : ArgumentListeningDependencyBase<T, P1, P2>
    where T : DataObjectBase
    where P1 : DataObjectBase
    where P2 : DataObjectBase
    where P3 : DataObjectBase
  {
    #region Recoded methods and properties from base class

    /// <summary>
    /// <seealso cref="ArgumentListeningDependencyBase{T, P1}.PerformDbCChecks()"/>
    /// </summary>
    protected override void PerformDbCChecks (int argumentCount)
    {
      // ortogonal calls, allows this to work on 1 and up to n parameters.
      // by setting AlwaysUpdate = true its also possible that every parameter change
      // does a recalculation of the whole tree
      base.PerformDbCChecks (argumentCount);

      // The third argument is optional, and a null entry passes the check. Only a non-null
      // argument of the wrong type fails. The base call has already checked the first two
      // arguments.
      if (Arguments.Length >= 3)
        if (Arguments[2] != null)
          if (!(Arguments[2] is P3))
            DbC.Fail (this, "'" + GetType ().Name + "': Third argument has to be of type '" + typeof (P3).Name
              + "' but is '" + (Arguments[2] == null ? "null" : Arguments[2].GetType().Name) + "'");
    }

    /// <summary>
    /// <seealso cref="ArgumentListeningDependencyBase{T, P1}.PerformDbCChecks()"/>
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // The count 3 is passed down the whole chain, so each level checks its own slot against the
      // expected arity.
      PerformDbCChecks (3);
    }

    /// <summary>
    /// Simple access to the third argument of the dependency, casted to its type
    /// </summary>
    protected P3 Argument3 { get { return Arguments.Length >= 3 ? Arguments[2] as P3 : null; } }

    #endregion

  } // End class ArgumentListeningDependencyBase{T, P1, P2, P3}


  /// <summary>
  /// Dependencies to perform some action on the target <see cref="IDataObjectBase.DataObject"/> 
  /// when some other object (an argument) publishes a new event (see <see cref="IEventPublishing"/>)
  /// of some kind. If this is the case on this object an action is performed.<br/>
  /// Since its the <see langword="abstract"/> base class of the Argument dependencies it also reflects
  /// all changes on other arguments (with more than one argument). 
  /// </summary>
  /// <typeparam name="T">
  /// Type of the target of the depdendency, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P1">
  /// Type of the first parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P2">
  /// Type of the second parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P3">
  /// Type of the third parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P4">
  /// Type of the fourth parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  public abstract class ArgumentListeningDependencyBase<T, P1, P2, P3, P4> : ArgumentListeningDependencyBase<T, P1, P2, P3>
    where T : DataObjectBase
    where P1 : DataObjectBase
    where P2 : DataObjectBase
    where P3 : DataObjectBase
    where P4 : DataObjectBase
  {
    #region Recoded methods and properties from base class

    /// <summary>
    /// <seealso cref="ArgumentListeningDependencyBase{T, P1}.PerformDbCChecks()"/>
    /// </summary>
    protected override void PerformDbCChecks (int argumentCount)
    {
      // ortogonal calls, allows this to work on 1 and up to n parameters.
      // by setting AlwaysUpdate = true its also possible that every parameter change
      // does a recalculation of the whole tree
      base.PerformDbCChecks (argumentCount);

      // The fourth argument is optional, and a null entry passes the check. Only a non-null
      // argument of the wrong type fails. The lower slots were checked by the base call.
      if (Arguments.Length >= 4)
        if (Arguments[3] != null)
          if (!(Arguments[3] is P4))
            DbC.Fail (this, "'" + GetType ().Name + "': Fourth argument has to be of type '" + typeof (P4).Name
              + "' but is '" + (Arguments[3] == null ? "null" : Arguments[3].GetType().Name) + "'");
    }

    /// <summary>
    /// <seealso cref="ArgumentListeningDependencyBase{T, P1}.PerformDbCChecks()"/>
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // The count 4 is passed down the whole chain, so each level checks its own slot against the
      // expected arity.
      PerformDbCChecks (4);
    }

    /// <summary>
    /// Simple access to the fourth argument of the dependency, casted to its type
    /// </summary>
    protected P4 Argument4 { get { return Arguments.Length >= 4 ? Arguments[3] as P4 : null; } }

    #endregion

  } // End class ArgumentListeningDependencyBase{T, P1, P2, P3, P4}


  /// <summary>
  /// Dependencies to perform some action on the target <see cref="IDataObjectBase.DataObject"/> 
  /// when some other object (an argument) publishes a new event (see <see cref="IEventPublishing"/>)
  /// of some kind. If this is the case on this object an action is performed.<br/>
  /// Since its the <see langword="abstract"/> base class of the Argument dependencies it also reflects
  /// all changes on other arguments (with more than one argument). 
  /// </summary>
  /// <typeparam name="T">
  /// Type of the target of the depdendency, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P1">
  /// Type of the first parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P2">
  /// Type of the second parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P3">
  /// Type of the third parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P4">
  /// Type of the fourth parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  /// <typeparam name="P5">
  /// Type of the fifth parameter/argument, has to be derived from <see cref="DataObjectBase"/>.
  /// </typeparam>
  public abstract class ArgumentListeningDependencyBase<T, P1, P2, P3, P4, P5> : ArgumentListeningDependencyBase<T, P1, P2, P3, P4>
    where T : DataObjectBase
    where P1 : DataObjectBase
    where P2 : DataObjectBase
    where P3 : DataObjectBase
    where P4 : DataObjectBase
    where P5 : DataObjectBase
  {
    #region Recoded methods from base class

    /// <summary>
    /// <seealso cref="ArgumentListeningDependencyBase{T, P1}.PerformDbCChecks()"/>
    /// </summary>
    protected override void PerformDbCChecks (int argumentCount)
    {
      // ortogonal calls, allows this to work on 1 and up to n parameters.
      // by setting AlwaysUpdate = true its also possible that every parameter change
      // does a recalculation of the whole tree
      base.PerformDbCChecks (argumentCount);

      // The fifth argument is optional, and a null entry passes the check. Only a non-null
      // argument of the wrong type fails. The lower slots were checked by the base call.
      if (Arguments.Length >= 5)
        if (Arguments[4] != null)
          if (!(Arguments[4] is P5))
            DbC.Fail (this, "'" + GetType ().Name + "': Fifth argument has to be of type '" + typeof (P5).Name
              + "' but is '" + (Arguments[4] == null ? "null" : Arguments[4].GetType().Name) + "'");
    }

    /// <summary>
    /// <seealso cref="ArgumentListeningDependencyBase{T, P1}.PerformDbCChecks()"/>
    /// </summary>
    public override void PerformDbCChecks ()
    {
      // The count 5 is passed down the whole chain, so each level checks its own slot against the
      // expected arity.
      PerformDbCChecks (5);
    }

    /// <summary>
    /// Simple access to the fifth argument of the dependency, casted to its type
    /// </summary>
    protected P5 Argument5 { get { return Arguments.Length >= 5 ? Arguments[4] as P5 : null; } }

    #endregion

  } // End class ArgumentListeningDependencyBase{T, P1, P2, P3, P4, P5}
}
