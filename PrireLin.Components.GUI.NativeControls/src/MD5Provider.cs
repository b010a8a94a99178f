/*
 * Builds and checks salted, repeated MD5 password hashes stored as a "$P$NN$" prefix, then the
 * salt bytes, then a 16-byte digest. The byte-array overload of CreateMD5Checksum does the work
 * and the other overloads pass it an empty or ASCII-encoded salt. IsPasswordValid splits a stored
 * record, recomputes it with the same loop count and salt, and compares the two.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace PrireLin.Components.GUI.NativeControls
{
	public class MD5Provider
	{
		#region Class initialization
		public MD5Provider()
		{
		}
		#endregion
		#region Fields
		public static string		DefaultSalt = "DEFAULT_SALT_PLACEHOLDER";
		#endregion
		#region Methods
		public static byte[] CreateMD5Checksum(string password, byte loopsPow2)
		{
			return CreateMD5Checksum(password, loopsPow2, new byte[0]);
		}
		public static byte[] CreateMD5Checksum(string password, byte loopsPow2, string salt)
		{
            ASCIIEncoding ascii = new ASCIIEncoding();
			return CreateMD5Checksum(password, loopsPow2, ascii.GetBytes(salt));
		}
		public static byte[] CreateMD5Checksum(string password, byte loopsPow2, byte[] salt)
		{
			ASCIIEncoding ascii = new ASCIIEncoding();

			if(loopsPow2 == 0 || loopsPow2 > 30)
				throw new ArgumentException("The loop parameter has to be between 1 and 30!", "loopsPow2");
			if(password == null || password.Length == 0)
				throw new ArgumentException("The password parameter must not be empty!", "password");

			// The two-argument overload passes an empty salt, so it always ends up hashing with
			// DefaultSalt.
			if(salt == null || salt.Length == 0)
				salt			 = ascii.GetBytes(MD5Provider.DefaultSalt);

			byte[] bytePassword	 = Encoding.UTF8.GetBytes(password);
			byte[] md5Result;
			using(MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider())
			{
				// loopsPow2 is an exponent. For example, 10 gives 1 << 10 = 1024 rounds, and the
				// 1..30 check keeps the shift a positive int.
				int loops		 = ((1 << loopsPow2));
				while(loops > 0)
				{
					byte[] inputData			 = new byte[bytePassword.Length + salt.Length];
					Array.Copy(bytePassword, 0, inputData, 0, bytePassword.Length);
					Array.Copy(salt, 0, inputData, bytePassword.Length, salt.Length);

					// Each round hashes the previous digest followed by the salt. Only the first
					// round uses the UTF-8 password bytes.
					bytePassword		 = provider.ComputeHash(inputData);

					loops--;
				}

				// Because loopsPow2 is at most 30, the prefix is always 6 ASCII bytes; for
				// example, 7 gives "$P$07$". IsPasswordValid depends on this fixed width.
				byte[] bytePrefix	 = ascii.GetBytes(String.Format("$P${0:00}$", loopsPow2));
				md5Result			 = new byte[bytePrefix.Length + salt.Length + bytePassword.Length];
				Array.Copy(bytePrefix, 0, md5Result, 0, bytePrefix.Length);
				Array.Copy(salt, 0, md5Result, bytePrefix.Length, salt.Length);
				Array.Copy(bytePassword, 0, md5Result, bytePrefix.Length + salt.Length, bytePassword.Length);
			}

			return md5Result;
		}

		public static bool IsPasswordValid(string password, byte[] md5hash)
		{
			// minimum length: prefix "$P$[0-9][0-9]$" 6 bytes + at least 1 salt byte + 16 hash bytes = 23 bytes.
			if(md5hash.Length < 23)
				throw new ArgumentException("Passed md5hash has invalid format!", "md5hash");
			// validate md5hash begin
			if(md5hash[0] != '$' || md5hash[1] != 'P' || md5hash[2] != '$' || md5hash[5] != '$')
				throw new ArgumentException("Passed md5hash has invalid format!", "md5hash");
			// both loop count digits must be between 0 and 9
			if(md5hash[3] < '0' || md5hash[3] > '9' || md5hash[4] < '0' || md5hash[4] > '9')
				throw new ArgumentException("Passed md5hash has invalid format!", "md5hash");

			// determine number of runs i.e. loops
			byte loops			 = (byte)((md5hash[3] - '0') * 10 + (md5hash[4] - '0'));

			// Extract salt
			byte[] salt			 = new byte[md5hash.Length - 6 - 16];
			// The salt is everything between the 6-byte prefix and the final 16 digest bytes, so a
			// 30-byte record yields an 8-byte salt. Stored digits of 00 or above 30 make
			// CreateMD5Checksum throw.
			Array.Copy(md5hash, 6, salt, 0, salt.Length);

			// Determine md5hash of the given password
			byte[] input		 = CreateMD5Checksum(password, loops, salt);
			// compare md5hash values
			if(input.Length != md5hash.Length)
				return false;
			// The loop ORs the XOR of every byte pair and tests the result once, so all bytes are
			// read wherever the first mismatch lies.
			int difference		 = 0;
			for(int i = 0; i < md5hash.Length; i++)
				difference		|= input[i] ^ md5hash[i];

			return difference == 0;
		}
		#endregion
	}
}
