// Stand-in for the ObsaRel and TelvirixLib libraries that the score protocol imports: Crypt
// (Rijndael/AES with a text key), Settings (the session's values) and RND (random numbers).
using System;
using System.Security.Cryptography;
using System.Text;

namespace ObsaRel
{
	public static class Crypt
	{
		// AES-CBC with PKCS7 padding. The key is the UTF-8 bytes of the text, zero-padded to 16, 24
		// or 32 bytes (cut at 32). Output: Base64 of a random 16-byte IV followed by the cipher text.
		public static string RijnEnc(string key, string plainText)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = KeyBytes(key);
				aes.GenerateIV();
				using (ICryptoTransform enc = aes.CreateEncryptor())
				{
					byte[] data = Encoding.UTF8.GetBytes(plainText ?? "");
					byte[] cipher = enc.TransformFinalBlock(data, 0, data.Length);
					byte[] all = new byte[aes.IV.Length + cipher.Length];
					Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
					Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
					return Convert.ToBase64String(all);
				}
			}
		}

		// Reverses RijnEnc. Text that is not Base64 throws FormatException; a wrong key or a
		// damaged text throws CryptographicException.
		public static string RijnDec(string key, string cipherText)
		{
			byte[] all = Convert.FromBase64String(cipherText);
			if (all.Length < 32)
				throw new CryptographicException("Crypt: cipher text too short");
			using (Aes aes = Aes.Create())
			{
				aes.Key = KeyBytes(key);
				byte[] iv = new byte[16];
				Buffer.BlockCopy(all, 0, iv, 0, 16);
				aes.IV = iv;
				using (ICryptoTransform dec = aes.CreateDecryptor())
				{
					byte[] plain = dec.TransformFinalBlock(all, 16, all.Length - 16);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}

		private static byte[] KeyBytes(string key)
		{
			byte[] raw = Encoding.UTF8.GetBytes(key ?? "");
			int size = raw.Length <= 16 ? 16 : raw.Length <= 24 ? 24 : 32;
			byte[] k = new byte[size];
			Buffer.BlockCopy(raw, 0, k, 0, Math.Min(raw.Length, size));
			return k;
		}
	}
}

namespace TelvirixLib
{
	public static class Settings
	{
		// The player's id, put in front of the inner layer of each message.
		public static string uniqueId = "";
		// The session key: empty until the server's reply gives one.
		public static string sesKey = "";
		// Put between the fields of a message.
		public static string msgSplitter = "|";
	}

	public static class RND
	{
		private static Random random = new Random();

		// A non-negative random int.
		public static int Next()
		{
			return random.Next();
		}
	}
}
