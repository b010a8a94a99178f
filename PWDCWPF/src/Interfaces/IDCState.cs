/*
 * Internal contract for a state object whose display text callers can both read and replace.
 */
using PWID.Enumerations;
using PWID.Interfaces;
using PWDCWPF.Classes.States;
using System.Runtime.CompilerServices;

namespace PWDCWPF.Interfaces
{
    internal interface IDCState
    {
        string StateText { get; set; }
    }
}
