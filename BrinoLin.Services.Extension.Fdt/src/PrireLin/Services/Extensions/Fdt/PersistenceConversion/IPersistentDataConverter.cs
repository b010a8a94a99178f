/*
 * Converts persisted data from a Stream or a COM property bag into an application name and a byte
 * array. The outcome is reported as a returned Exception.
 */
using System;
using System.IO;

namespace PrireLin.Services.Extensions.Fdt.PersistenceConversion {
  public interface IPersistentDataConverter {
    Exception ConvertPersistData(Stream stream, out string deviceApplicationName, out byte[] persistStream);
    Exception ConvertPersistData(Jigfdt.COMInterop.UCOMIPropertyBag stream, out string deviceApplicationName, out byte[] persistStream);
  }
}
