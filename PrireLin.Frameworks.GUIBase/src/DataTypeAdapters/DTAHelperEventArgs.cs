using PrireLin.DataTypes;
using System;

namespace PrireLin.Frameworks.GUIBase.DataTypeAdapters
{
  /// <summary>
  /// Event data class for the CommandStateChanged EventArgs.
  /// </summary>
  public class CommandStateChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Fields are set only in the constructor, so an instance does not change after it is raised.
    /// </summary>
    private bool visible;

    private bool enabled;

    private ECommandState commandState;

    /// <summary>
    /// Gets the visible information.
    /// </summary>
    /// <value>True if the command owning data type adapter shall be visible.</value>
    public bool Visible
    {
      get
      {
        return visible;
      }
    }

    /// <summary>
    /// Gets the enabled information.
    /// </summary>
    /// <value>True if the command owning data type adapter shall be enabled.</value>
    public bool Enabled
    {
      get
      {
        return enabled;
      }
    }

    /// <summary>
    /// Gets the command state.
    /// </summary>
    /// <value>The command state.</value>
    public ECommandState CommandState
    {
      get
      {
        return commandState;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandStateChangedEventArgs"/> class.
    /// </summary>
    /// <param name="commandState">State of the command.</param>
    /// <param name="visible">True if the command owning data type adapter shall be visible.</param>
    /// <param name="enabled">True if the command owning data type adapter shall be enabled.</param>
    public CommandStateChangedEventArgs(ECommandState commandState, bool visible, bool enabled)
      : base()
    {
      this.commandState = commandState;
      this.visible = visible;
      this.enabled = enabled;
    }
  }

  /// <summary>
  /// Event data class for the <see cref="ICommandProvider.ExecutionFinished"/> event.
  /// </summary>
  public class CommandExecutionFinishedEventArgs : EventArgs
  {
    /// <summary>
    /// Result state of the finished execution, fixed when the event data is created.
    /// </summary>
    private ECommandState executionResult;

    public ECommandState ExecutionResult
    {
      get
      {
        return executionResult;
      }
    }

    /// <summary>
    /// May be empty when no messages are given; a caller passing null explicitly leaves it null.
    /// </summary>
    private string[] executionResultMessages;

    public string[] ExecutionResultMessages
    {
      get
      {
        return executionResultMessages;
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandExecutionFinishedEventArgs"/> class.
    /// </summary>
    /// <param name="executionResult">The execution result.</param>
    /// <param name="executionResultMessages">The execution result messages.</param>
    public CommandExecutionFinishedEventArgs(ECommandState executionResult, params string[] executionResultMessages)
      : base()
    {
      this.executionResult = executionResult;
      this.executionResultMessages = executionResultMessages;
    }
  }
}
