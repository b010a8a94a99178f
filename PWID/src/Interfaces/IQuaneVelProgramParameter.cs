/*
 * Declares read access to a parameter string and a Begin/End setter that takes the string passed
 * as xmlstream and reports a Boolean. The second interface adds lookup of a single item by name.
 */
using PWID.EventArgs;
using System;
namespace PWID.Interfaces
{
    public interface IQuaneVelProgramParameter
    {
        string Parameter { get; }
        IAsyncResult BeginSetParameter(String invokeid, String xmlstream, AsyncCallback callback, object state);

        Boolean EndSetParameter(IAsyncResult asyncResult);

        event EventHandler<QuaneVelEventProgramParameterValidArgs> SetParameterValidEvent;

        event EventHandler<QuaneVelEventActionProgramParameterArgs> SetParameterEvent;
    }

    public interface IQuaneVelProgramParameter2 : IQuaneVelProgramParameter
    {
        string GetParameterItem(string name);
    }
}
