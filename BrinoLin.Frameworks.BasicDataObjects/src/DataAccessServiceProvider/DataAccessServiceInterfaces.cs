/*
 * Declares a session over a top-level data object tree. The session offers freeze, unfreeze, apply
 * and reset operations and a Frozen state, and its three events pass the session itself to their
 * handlers.
 */
using System;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.BasicDataTypes;

namespace BrinoLin.Frameworks.BasicDataObjects.DataAccessServiceProvider
{
    /******************************************************************/
    public delegate void DataObjectSessionEventDelegate(IDataObjectTreeSession sender);

    public interface IDataObjectTreeSession : IDisposable
    {
        event DataObjectSessionEventDelegate ApplyEvent;

        event DataObjectSessionEventDelegate RevertEvent;

        event DataObjectSessionEventDelegate FreezeEvent;

        IBasicDataObjectToplevelTreenode Session { get; }

        Boolean Frozen { get; }

        void Freeze();

        void Unfreeze();

        void Apply();

        void Reset();
}
}
