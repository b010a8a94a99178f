// Stand-in for the FDT 1.2 interop assembly (Jigfdt.COMInterop): the COM property bag through which a
// frame hands a DTM its persisted data (IPropertyBag/IErrorLog), only the members the DTM framework calls.
namespace Jigfdt.COMInterop
{
    /// <summary>COM IErrorLog: where a property bag reports errors while reading.</summary>
    public interface UCOMIErrorLog
    {
    }

    /// <summary>COM IPropertyBag: named values that a DTM reads and writes on load and save.</summary>
    public interface UCOMIPropertyBag
    {
        /// <summary>Reads the value stored under <paramref name="pszPropName"/>.</summary>
        void Read(string pszPropName, out object pVar, UCOMIErrorLog pErrorLog);

        /// <summary>Stores <paramref name="pVar"/> under <paramref name="pszPropName"/>.</summary>
        void Write(string pszPropName, ref object pVar);
    }
}
