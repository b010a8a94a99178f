/*
 * Stores and checks user password hashes in the local machine registry, and provides a
 * repeating-key XOR string transform and a list item type. The hash mixes a salt taken from
 * processor data (read through WMI) with the user id and password, and SHA-256 turns the result
 * into 64 hex characters. Saving places four salt characters at fixed positions in the hash.
 * Validation looks for those characters: if they match, it removes them and compares a salted
 * hash; if not, it compares against a hash built from the raw processor identifier.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using System.Management;
using System.Text;
using System.Threading;

using IxmeLix5;

namespace PasswordUtilities
{
	internal sealed class PWVersion
	{
		public const string CVERSION = "6.3.0.29";
		public const string CPRODUCT = "QuaneVel";
		public const string CCOMPANY = "QuaneVel Consortium e.V.";
		public const string CCOPYRIGHT = "Copyright © QuaneVel Consortium e.V.";
	}


    /// <summary>
    /// Keeps the id as a string and converts it back on each read, so Id returns exactly the long
    /// passed in; ToString returns the text so a list control shows it.
    /// </summary>
    public class clsComboItem {
        private string m_Text;
        private string m_Id;

        public override string ToString() {
            return m_Text;
        }

        public string Text {
            get { return m_Text; }
        }
        public long Id {
            get { return Convert.ToInt64(m_Id); }
        }

        public clsComboItem(string text, long id) {
            m_Text = text;
            m_Id = Convert.ToString(id);
        }

    }

    public sealed class clsEncryption
    {
		// Methods
        private clsEncryption()
        {
        }
        /// <summary>
        /// XORs each UTF-8 byte with the key byte at the same index modulo the key length; for
        /// example, with a 3-byte key, byte 5 uses key byte 2. An empty key makes the modulo throw.
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            byte[] buffer2 = Encoding.UTF8.GetBytes(key);
            int num2 = bytes.Length - 1;
            for (int i = 0; i <= num2; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ buffer2[i % buffer2.Length]);
            }
            return Convert.ToBase64String(bytes);
        }
        /// <summary>
        /// Applies the same XOR as Encrypt after Base64 decoding, so Decrypt(Encrypt(t, k), k)
        /// gives back t.
        /// </summary>
        public static string Decrypt(string encrypted, string key)
        {
            byte[] bytes = Convert.FromBase64String(encrypted);
            byte[] buffer2 = Encoding.UTF8.GetBytes(key);
            int num2 = bytes.Length - 1;
            for (int i = 0; i <= num2; i++)
            {
                bytes[i] = (byte)(bytes[i] ^ buffer2[i % buffer2.Length]);
            }
            return Encoding.UTF8.GetString(bytes);
        }
    }

    public sealed class clsHash
    {
        public const int CUSERID_ADMINISTRATOR = 4;

        private static string m_SaltOld = "";
        private static string m_Salt;
        private static int m_MinHashLength;
        /// <summary>
        /// Each key is an index into the salt and each value is a position in the stored hash where
        /// that salt character is placed.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, int> m_SaltDetectPosList;

        // Methods
        private clsHash()
        {
        }

        static clsHash()
        {
	        // Static constructor.
	        m_MinHashLength = 0;
            m_Salt = GetPCIdentifier();
            // Padding makes the salt 14 characters long, for example 11 + 3 underscores, so that
            // salt index 10 from the position map always exists.
            if (m_Salt.Length < 12)
                m_Salt += new string('_', 13 - m_Salt.Length + 1);

	        m_SaltDetectPosList = new System.Collections.Generic.Dictionary<int, int>();
	        m_SaltDetectPosList.Add(10, 2);
	        m_SaltDetectPosList.Add(8, 4);
	        m_SaltDetectPosList.Add(3, 6);
	        m_SaltDetectPosList.Add(1, 10);
	        // m_MinHashLength ends as the largest insert position (10); shorter hashes are saved
	        // and read without salt characters.
	        foreach (var saltDetect  in m_SaltDetectPosList)
	        {
                if (saltDetect.Value> m_MinHashLength)
                {
                    m_MinHashLength = saltDetect.Value;

                }
	        }
        }

        public static string Salt
        {
            get { return m_Salt; }
        }

        private static string ByteArrayToString(byte[] inputArray)
        {
            StringBuilder builder = new StringBuilder("");
            int index = 0;
            while (index < inputArray.Length)
            {
                builder.Append(inputArray[index].ToString("X2"));
                // Interlocked.Increment advances index by one per byte; with "X2", 32 SHA-256
                // bytes become 64 uppercase hex characters.
                Math.Max(Interlocked.Increment(ref index), (index - 1));
            }
            return builder.ToString();
        }

        public static void DeletePassword(int userid)
        {
            clsRegistry.DeleteRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Users", "Password" + userid);
        }

		public static bool PasswordAvailable(int userid)
		{
			// Counts a password as present only when the value "Password" + userid under "Users"
			// is non-empty.
			return (clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Users", "Password" + userid, "").ToString() != "");
		}

		public static void SavePassword(int userid, string password)
		{
            string hash = GetHash(userid, password, true);

            if (hash.Length >= m_MinHashLength)
            {
                string newhash = hash;
                // Insertions build on each other in the order 2, 4, 6, 10, so earlier characters
                // keep their places. Salt characters 10, 8, 3 and 1 end up at positions 2, 4, 6
                // and 10 of a 68-character string.
                foreach (var saltDetect in m_SaltDetectPosList)
                {
                    // insert salt character at predefined pos
                    newhash = newhash.Substring(0, saltDetect.Value) + m_Salt.Substring(saltDetect.Key, 1) + newhash.Substring(saltDetect.Value);
                }
                hash = newhash;
            }
            clsRegistry.SetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Users", "Password" + userid, hash);
		}

		/// <summary>
		/// A supplied salt needs at least 11 characters, because the salt is indexed up to position
		/// 10.
		/// </summary>
		public static bool ValidatePassword(int userid, string password,string salt="")
        {
            string newhash;
            string hash = clsRegistry.GetRegValue(Registry.LocalMachine, modGlobalVariables.QuaneVel.LocalMachineRegistryPath, "Users", "Password" + userid, "").ToString();
            bool usesalt = false;
            if (string.IsNullOrEmpty(salt))
                salt = m_Salt;

            // A stored hash counts as salted only if all four positions hold the expected salt
            // characters. If any differs, the whole stored string is compared with the unsalted
            // hash.
            if (hash.Length >= m_MinHashLength)
            {
                newhash = "";
                int xpos = 0;
                usesalt = true;
                foreach (var saltDetect in m_SaltDetectPosList)
                {
                    // check if salt character at predefined detect position
                    if (salt.Substring(saltDetect.Key, 1) != hash.Substring(saltDetect.Value, 1))
                    {
                        usesalt = false;
                        break;
                    }
                    // build hash string without salt character
                    newhash += hash.Substring(xpos, saltDetect.Value - xpos);
                    xpos = saltDetect.Value + 1;
                }
                if (usesalt)
                {
                    // Appends everything after position 10, which restores the original 64
                    // characters.
                    if (hash.Length > xpos)
                        newhash += hash.Substring(xpos);
                    hash = newhash;
                }
            }

            return (GetHash(userid, password, usesalt, salt) == hash);
        }

        public static string GetHash(int userid, string password, bool usesalt,string salt="")
		{
			string text1	= "__PW_1997_";
			string text2	= "##pw##_2020_";
			string text3	= "$$Pw$$2000";
            // Salted hashes use the padded salt. Unsalted hashes use the raw processor identifier,
            // read once and then kept in m_SaltOld.
            if (usesalt)
            {
                if (string.IsNullOrEmpty(salt))
                    salt = m_Salt;
            }
            else
            {
                if (m_SaltOld == "")
                {
                    m_SaltOld = GetPCIdentifier();
                }
                salt = m_SaltOld;
            }

            // The hash changes if the salt, the user id or the password changes, so the same
            // password gives a different hash for each user.
            string hash	= text1 + salt + text2 + (userid).ToString() + text3 + password;
			return ByteArrayToString(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(hash)));
		}
        
        public static string GetProductId()
        {
            string ProductId  = "";
            try
            {
                    
                // Any exception stops the lookup and leaves whatever value was read so far,
                // possibly empty.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false);
                if (key != null)
                {
                    object value = key.GetValue("ProductId", "");
                    ProductId = value.ToString(); 
                    key.Close();
                }
                // test for 32-Bit process on 64-Bit OS
                if (String.IsNullOrEmpty(ProductId))
                {
                    // Runs only when the first read gave nothing, and opens the 64-bit view
                    // explicitly so a 32-bit process still reaches the value.
                    key = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false);
                    if (key != null)
                    {
                        object value = key.GetValue("ProductId", "");
                        ProductId = value.ToString();
                        key.Close();
                    }
                }
            }
            catch (Exception) { }
            return ProductId;
        }
	

        private static string GetPCIdentifier()
        {
            // Each fallback is tried only when the previous one is empty. MaxClockSpeed is
            // appended only when both UniqueId and ProcessorId are empty.
            string id = Identifier("Win32_Processor", "UniqueId");
            if (string.IsNullOrEmpty(id))
            {
                id = Identifier("Win32_Processor", "ProcessorId");
                if (string.IsNullOrEmpty(id))
                {
                    id = Identifier("Win32_Processor", "Name");
                    if (string.IsNullOrEmpty(id))
                    {
                        id = Identifier("Win32_Processor", "Manufacturer");
                    }
                    if (id == null)
                        id = string.Empty;
                    id = id + Identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return id;
        }

        /// <summary>
        /// Returns the first non-empty property value across all instances of the class. An error
        /// on a single instance skips that instance, and an error when querying the class returns
        /// an empty string.
        /// </summary>
        private static string Identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            try
            {
                ManagementClass mc = new ManagementClass(wmiClass);
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementBaseObject mo in moc)
                {
                    try
                    {
                        object value = mo[wmiProperty];
                        if (value != null)
                            result = value.ToString();
                    }
                    catch (Exception)
                    {
                    }
                    if (result != "")
                        break;
                   
                }

            }
            catch (Exception)
            {
            }

            return result;

        }
    }

}
