namespace IxmeLix5
{
    /// <summary>
    /// Steps of 5. All three DONE states are 10 or above.
    /// </summary>
    public enum enumPWActionState
    {
        INITIALIZED = 0,
        ACTIVE = 5,
        DONESUCCESS = 10,
        DONECANCEL = 15,
        DONEERROR = 20,

        // The same states under the names WELMELOR's actions use.
        Done = DONESUCCESS,
        Finished = DONESUCCESS,
        Cancel = DONECANCEL,
        Canceled = DONECANCEL,
        Error = DONEERROR,
        errored = DONEERROR
    }
}
