/*
 * Shared types for layer-2 analysis: half-bit and bit kinds, bit states, and an interface that
 * gives a layer-2 decoder's output in full and short forms plus its layer-1 telegram.
 */
using System.Resources;


namespace PrireLin.Components.GUI.NativeControls.Oscilloscope.Analysis
{
  /* 
   * Priotocol architecture specific
   */
  public enum HalfBitType
  {
    Bit_0,
    Bit_1,
    Error,
  }

  public enum BitTypes
  {
    None,
    Bit_0,
    Bit_1,
    N_plus,
    N_minus,
    TurnOffTime
  }

  public enum BitStates
  {
    None,
    ByteOffset,
    Error
  }

  public interface ILayer2CommonInterface
  {
    AnalysisOutputData GetL2ShortData();
    AnalysisOutputData GetL2ShortDataWithFullLength();
    AnalysisOutputData GetL2Data();
    Layer1Telegram Layer1 { get; }
  }
}
