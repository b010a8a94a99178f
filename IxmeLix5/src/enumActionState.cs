/*
 * Three states of an action: waiting, active, or stopped by an exception.
 */
using System;

namespace IxmeLix5
{
    internal enum enumActionState
    {
        Waiting = 0,
        Active = 1,
        Exception = 2
    }
}
