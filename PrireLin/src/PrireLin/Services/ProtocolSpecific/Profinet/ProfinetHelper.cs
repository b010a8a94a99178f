using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace PrireLin.Services.ProtocolSpecific.Profinet
{
    /// <summary>
    /// Conversions of the PROFINET name of station (IEC 61158-6-10). The name of station in protocol
    /// form follows the DNS rules: one or more labels separated by '.', each label 1..63 characters of
    /// lowercase letters, digits and '-', not starting or ending with '-', the whole name 1..240
    /// characters. The user form is the readable name: labels that are not plain ASCII stand in the
    /// protocol form as RFC 5890 A-labels ("xn--" + Punycode), upper case is folded to lower case.
    /// <para>
    /// strict = true applies the rules PROFINET adds on top of DNS: the name does not have the form
    /// n.n.n.n (n = 0..999), its first label does not have the form "port-xyz" or "port-xyz-abcde"
    /// (digits), and a label starts with "xn-" only if it is a valid A-label. strict = false checks
    /// the DNS rules only, so names that devices already carry from earlier rule sets stay usable.
    /// </para>
    /// </summary>
    public static class ProfinetHelper
    {
        private const int MaxNameLength = 240;
        private const int MaxLabelLength = 63;

        private static readonly Regex LabelPattern = new Regex("^[a-z0-9-]+$");
        private static readonly Regex AddressPattern = new Regex(@"^[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}$");
        private static readonly Regex PortLabelPattern = new Regex("^port-[0-9]{3}(-[0-9]{5})?$");

        /// <summary>
        /// Converts a name of station in protocol form into its user form.
        /// </summary>
        /// <param name="nameOfStation">name of station as exchanged with the device</param>
        /// <param name="error">empty on success, else the reason of the failure</param>
        /// <param name="strict">apply the PROFINET rules on top of the DNS rules</param>
        /// <returns>the user form; null if the conversion failed</returns>
        public static string ConvertNameOfStation_Protocol2User(string nameOfStation, out string error, bool strict)
        {
            error = checkNameOfStation(nameOfStation, strict);
            if (error != null)
                return null;

            string user = decode(nameOfStation);
            if (user == null)
            {
                error = "The name of station '" + nameOfStation + "' holds a label 'xn--...' that is no valid encoded label.";
                return null;
            }
            error = "";
            return user;
        }

        /// <summary>
        /// Converts a name of station in user form into its protocol form.
        /// </summary>
        /// <param name="nameOfStationUser">name of station as the user entered it</param>
        /// <param name="error">empty on success, else the reason of the failure</param>
        /// <param name="strict">apply the PROFINET rules on top of the DNS rules</param>
        /// <returns>the protocol form; null if the conversion failed</returns>
        public static string ConvertNameOfStation_User2Protocol(string nameOfStationUser, out string error, bool strict)
        {
            if (string.IsNullOrEmpty(nameOfStationUser))
            {
                error = "The name of station is empty.";
                return null;
            }

            string nameOfStation;
            try
            {
                IdnMapping idn = new IdnMapping();
                idn.UseStd3AsciiRules = true;
                nameOfStation = idn.GetAscii(nameOfStationUser.ToLowerInvariant());
            }
            catch (ArgumentException)
            {
                error = "The name '" + nameOfStationUser + "' holds characters or labels that cannot be coded in a name of station.";
                return null;
            }

            error = checkNameOfStation(nameOfStation, strict);
            if (error != null)
                return null;
            error = "";
            return nameOfStation;
        }

        public static bool TryConvertNameOfStation_Protocol2User(string nameOfStation, out string nameOfStationUser, bool strict)
        {
            string error;
            nameOfStationUser = ConvertNameOfStation_Protocol2User(nameOfStation, out error, strict);
            return string.IsNullOrEmpty(error);
        }

        public static bool TryConvertNameOfStation_User2Protocol(string nameOfStationUser, out string nameOfStation, bool strict)
        {
            string error;
            nameOfStation = ConvertNameOfStation_User2Protocol(nameOfStationUser, out error, strict);
            return string.IsNullOrEmpty(error);
        }

        public static bool CanConvertNameOfStation_User2Protocol(string nameOfStationUser, bool strict)
        {
            string nameOfStation;
            return TryConvertNameOfStation_User2Protocol(nameOfStationUser, out nameOfStation, strict);
        }

        /// <summary>
        /// Tells whether the name is a name of station in protocol form.
        /// </summary>
        public static bool IsValidNameOfStation(string nameOfStation, bool strict)
        {
            return checkNameOfStation(nameOfStation, strict) == null;
        }

        /// <summary>
        /// The name of station that stands for a device without a valid one: its IPv4 address with
        /// '-' in place of '.', e.g. "192-168-0-10" (the address itself, n.n.n.n, is no valid name).
        /// </summary>
        public static string GetGeneratedNameOfStation(string ipAddress)
        {
            return ipAddress.Replace('.', '-');
        }

        /// <summary>
        /// Tells whether the name is one that <see cref="GetGeneratedNameOfStation"/> makes of an IPv4 address.
        /// </summary>
        public static bool IsGeneratedNameOfStation(string nameOfStation)
        {
            if (string.IsNullOrEmpty(nameOfStation))
                return false;
            string address = nameOfStation.Replace('-', '.');
            IPAddress ip;
            return AddressPattern.IsMatch(address) &&
                   IPAddress.TryParse(address, out ip) &&
                   ip.AddressFamily == AddressFamily.InterNetwork &&
                   ip.ToString() == address;
        }

        /// <summary>
        /// Checks the name against the rules of the name of station.
        /// </summary>
        /// <returns>null if the name is valid, else the rule it breaks</returns>
        private static string checkNameOfStation(string nameOfStation, bool strict)
        {
            if (string.IsNullOrEmpty(nameOfStation))
                return "The name of station is empty.";
            if (nameOfStation.Length > MaxNameLength)
                return "The name of station is longer than " + MaxNameLength + " characters.";

            string[] labels = nameOfStation.Split('.');
            foreach (string label in labels)
            {
                if (label.Length == 0 || label.Length > MaxLabelLength)
                    return "A label of the name of station '" + nameOfStation + "' is empty or longer than " + MaxLabelLength + " characters.";
                if (!LabelPattern.IsMatch(label))
                    return "The name of station '" + nameOfStation + "' holds characters other than 'a'-'z', '0'-'9', '-' and '.'.";
                if (label[0] == '-' || label[label.Length - 1] == '-')
                    return "A label of the name of station '" + nameOfStation + "' starts or ends with '-'.";
            }

            if (strict)
            {
                if (AddressPattern.IsMatch(nameOfStation))
                    return "The name of station '" + nameOfStation + "' has the form n.n.n.n of an IP address.";
                if (PortLabelPattern.IsMatch(labels[0]))
                    return "The first label of the name of station '" + nameOfStation + "' has the form 'port-xyz' or 'port-xyz-abcde'.";
                foreach (string label in labels)
                {
                    if (label.StartsWith("xn-", StringComparison.Ordinal) &&
                        (!label.StartsWith("xn--", StringComparison.Ordinal) || decode(label) == null))
                        return "The label '" + label + "' of the name of station '" + nameOfStation + "' starts with 'xn-' but is no valid encoded label.";
                }
            }
            return null;
        }

        /// <summary>
        /// Decodes the A-labels of a name of station; null if a label starting with "xn--" does not
        /// decode into a label that encodes back to the same text.
        /// </summary>
        private static string decode(string nameOfStation)
        {
            IdnMapping idn = new IdnMapping();
            idn.UseStd3AsciiRules = true;
            try
            {
                string user = idn.GetUnicode(nameOfStation);
                return idn.GetAscii(user) == nameOfStation ? user : null;
            }
            // A malformed Punycode text ends in ArgumentException on .NET and in an index error on
            // Mono; either means the label is not an encoded one.
            catch (Exception)
            {
                return null;
            }
        }
    }
}
