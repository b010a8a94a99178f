// Stand-in for the FDT 1.2 interop assembly (Jigfdt.COMInterop): the COM persistence interfaces through which a
// frame creates, loads and saves a DTM object (IPersist, IPersistPropertyBag, IPersistStreamInit), as plain .NET
// interfaces. Streams are the framework's own UCOMIStream (System.Runtime.InteropServices).
using System;
using System.Runtime.InteropServices;

namespace Jigfdt.COMInterop
{
    /// <summary>COM IPersist: the class id of a persistent object.</summary>
    public interface UCOMIPersist
    {
        void GetClassID(out Guid pClassID);
    }

    /// <summary>COM IPersistPropertyBag: a new object, or one loaded from and saved to a property bag.</summary>
    public interface UCOMIPersistPropertyBag : UCOMIPersist
    {
        void InitNew();

        void Load(UCOMIPropertyBag pPropBag, UCOMIErrorLog pErrorLog);

        void Save(UCOMIPropertyBag pPropBag, bool fClearDirty, bool fSaveAllProperties);
    }

#pragma warning disable 618
    /// <summary>COM IPersistStreamInit: a new object, or one loaded from and saved to a stream.</summary>
    public interface UCOMIPersistStreamInit : UCOMIPersist
    {
        /// <summary>The object's changed state as a COM result code.</summary>
        int IsDirty();

        void Load(UCOMIStream pStm);

        void Save(UCOMIStream pStm, bool fClearDirty);

        void GetSizeMax(out long pcbSize);

        void InitNew();
    }
#pragma warning restore 618
}
