/*
 * Rewrites a device data path into the one the model actually holds. Twelve indices, in four
 * groups of three, are folded onto the model's blocks and channels. Index 0 of each group maps to
 * an output block or a plain channel. Indices 1 and 2 map to the same block or channel as sensor A
 * or sensor B. Paths that match no rule come back unchanged, and a matching path with a bad index
 * throws.
 */
using System;
using PrireLin.Frameworks.GUIBase;

namespace Caltevia.Gui.Online
{
    public class DeviceModelIndirection : IDataPathIndirection
    {
        #region IDataPathIndirection Members

        /// <summary>
        /// Only the first element, or the channel and error elements, are rewritten; every other
        /// element of the path is kept as it is.
        /// </summary>
        public DataPath DetermineDataPath(DataPath dataPath)
        {
            DataPath result  = dataPath;
            // A path whose first element ends in "]" never reaches the channel rule below, even if
            // it is neither DIFB nor DITB.
            if ((dataPath.Length > 1) && dataPath[0].EndsWith("]"))
            {
                if (dataPath[0].StartsWith("DIFB["))
                {
                    int nr;
                    // The index sits between the five-character prefix and the closing bracket, so
                    // "DIFB[10]" (length 8) gives Substring(5, 2) = "10".
                    if (int.TryParse(dataPath[0].Substring(5, dataPath[0].Length - 6), out nr))
                    {
                        // An index that fails to parse, or lies outside 0..11 (for example "-1"),
                        // throws instead of passing through.
                        if ((nr >= 0) && (nr <= 11))
                        {
                            if ((nr % 3) == 0)
                            {   // DIFB0 ==> DOFB0; DIFB3 ==> DOFB1; ...
                                result = dataPath.Replace(0, string.Format("DOFunctionBlock[{0}]", nr / 3));
                            }
                            else
                            {   // DIFB1 ==> DIFB0; DIFB2 ==> DIFB1; DIFB4 ==> DIFB2; DIFB5 ==> DIFB3; ...
                                // Only the two non-zero slots of each group count here, so DIFB[4]
                                // gives 1*2+0 = 2 and DIFB[5] gives 1*2+1 = 3.
                                result = dataPath.Replace(0, string.Format("DIFunctionBlock[{0}]", nr / 3 * 2 + (nr % 3 - 1)));
                            }
                        }
                        else
                        {
                            throw new Exception();
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                else if (dataPath[0].StartsWith("DITB["))
                {
                    int nr;
                    if (int.TryParse(dataPath[0].Substring(5, dataPath[0].Length - 6), out nr))
                    {
                        if ((nr >= 0) && (nr <= 11))
                        {
                            if ((nr % 3) == 0)
                            {   // DITB0 ==> VCTB0; DITB3 ==> VCTB1; ...
                                result = dataPath.Replace(0, string.Format("VCTransducerBlock[{0}]", nr / 3));
                            }
                            else
                            {   // DITB1 ==> VCTB0 (sensor A); DITB2 ==> VCTB0 (sensor B); DITB4 ==> VCTB1 (sensor A); ...
                                string[] pathParts = dataPath.GetPathParts();
                                pathParts[0] = string.Format("VCTransducerBlock[{0}]", nr / 3);
                                // Element 0 is skipped because it already holds the new block
                                // name.
                                for (int i = 1; i < pathParts.Length; i++)
                                {   // replace SENSOR_xxx_nnn with SENSOR_A_xxx_nnn (for instance DITB1:SENSOR_SIGN_RESERVE_0 ==> VCTB0:SENSOR_A_SIGN_RESERVE_0)
                                    if (pathParts[i].StartsWith("SENSOR_"))
                                    {
                                        // Slot 1 inserts A and slot 2 inserts B after the
                                        // "SENSOR_" prefix.
                                        pathParts[i] = string.Format("SENSOR_{0}_{1}", nr % 3 == 1 ? "A" : "B", pathParts[i].Substring("SENSOR_".Length));
                                    }
                                }
                                result = new DataPath(pathParts);
                            }
                        }
                        else
                        {
                            throw new Exception();
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            else if((dataPath.Length >= 4) && 
                    (dataPath[3] == "DIA_EXT_Cx_SENSOR_EL_ERROR") &&  
                    (dataPath[0] == "PhysicalBlock") &&  
                    (dataPath[1] == "DIAG_EVENT_SWITCH") &&  
                    dataPath[2].StartsWith("Channels[") && dataPath[2].EndsWith("]"))
            {   // in this case the channel index is divided by 3 and DIA_EXT_Cx_SENSOR_EL_ERROR becomes the sensor A or sensor B error
                int nr;
                // "Channels[" is nine characters, so "Channels[7]" gives "7".
                if (int.TryParse(dataPath[2].Substring(9, dataPath[2].Length - 10), out nr))
                {
                    if ((nr >= 0) && (nr <= 11))
                    {
                        // For example, Channels[7] becomes Channels[2] with the sensor A error.
                        // Channels[6] becomes Channels[2], and its error name is kept.
                        result = dataPath.Replace(2, string.Format("Channels[{0}]", nr/3));
                        if ((nr % 3) == 1)
                        {
                            result = result.Replace(3, "DIA_EXT_Cx_SENSOR_A_EL_ERROR");
                        }
                        else if ((nr % 3) == 2)
                        {
                            result = result.Replace(3, "DIA_EXT_Cx_SENSOR_B_EL_ERROR");
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    throw new Exception();
                }
            }
            
            return result;
        }
        #endregion
    }
}
