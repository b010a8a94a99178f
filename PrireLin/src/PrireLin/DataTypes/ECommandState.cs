namespace PrireLin.DataTypes
{
  /// <summary>
  /// state values for command profile IEC 61804-3.
  /// </summary>
  public enum ECommandState
  {
    /// <summary>
    /// No command state available.
    /// </summary>
    None,

    /// <summary>
    /// Command is started from host. [Start]
    /// </summary>
    Start = 1,

    /// <summary>
    /// No command is currently active. [Deactivated]
    /// </summary>
    Inactive = 2,

    /// <summary>
    /// A command is currently active. [Active]
    /// </summary>
    Active = 3,

    /// <summary>
    /// Command terminated successfully. [Success]
    /// </summary>
    Success = 4,

    /// <summary>
    /// Command terminated or start rejected with an error. [Error]
    /// </summary>
    Error = 5,

    /// <summary>
    /// Command canceled voluntary. [Cancel]
    /// </summary>
    Canceled = 6,

    // The callers name the states under these names as well. A start request is written as Active
    // (Execute); while the command runs its data object holds Start (Executing, Busy, Processing).
    Executing = Start,
    EXECUTING = Start,
    Succeeded = Success,
    FinishedOK = Success,
    Completed_OK = Success,
    ExecutedSuccessful = Success,
    ExecutionFinishedWithSuccess = Success,
    EndedSuccessful = Success,
    Failed = Error,
    FAILED = Error,
    Failure = Error,
    Cancel = Canceled,
    Execute = Active,
    Busy = Start,
    Processing = Start,
    Completed = Success,
    Ready = Inactive,
    // The GUI framework (073) names a command it dropped before it finished so.
    Deleted = Canceled
  }
}
