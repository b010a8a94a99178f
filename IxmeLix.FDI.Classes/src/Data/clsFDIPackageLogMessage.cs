/*
 * One log line from the tool's JSON output, with its level kept both as the original text and as
 * an enumFDILogLevel value.
 */
using Newtonsoft.Json;
using IxmeLix5;

namespace IxmeLix.FDI.Classes.Data
{
    public class clsFDIPackageLogMessage
    {
        //        - level string	The log level.Possible values are: Error, Warn, Info and Debug.
        //- text		string	A log message.
        [JsonProperty("level")]
        public string LevelStr
        {
            // NotSet gives null and Invalid gives back the original text. Any known level gives
            // its enum name, so an unrecognised level text is written back out unchanged.
            get
            {
                switch (Level)
                {
                    case enumFDILogLevel.NotSet:
                        return null;
                    case enumFDILogLevel.Invalid:
                        return m_LevelStr;
                    default:
                        return Level.ToString();
                }
            }
            // The raw text is stored first. Null or empty text means NotSet; any other text is
            // passed to ParseEnum with Invalid as the fallback argument.
            set
            {
                m_LevelStr = value;
                if (!string.IsNullOrEmpty(value))
                {
                    Level = ToolFunctions.ParseEnum<enumFDILogLevel>(value, enumFDILogLevel.Invalid);
                }
                else
                {
                    Level = enumFDILogLevel.NotSet;
                }
            }
        }
        private string m_LevelStr;

        [JsonIgnore]
        public enumFDILogLevel Level { get; set; }

        [JsonProperty("text")]
        public string Text;
    }
}
