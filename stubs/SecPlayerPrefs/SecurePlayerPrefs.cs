// Replaces the vendored SecPlayerPrefs plug-in (SecPlayerPrefs.SecurePlayerPrefs), which is missing:
// strings are kept AES-encrypted (a fresh IV each write, stored before the cipher text, Base64) in
// PlayerPrefs under the same key, and decrypted when read back.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SecPlayerPrefs
{
	public static class SecurePlayerPrefs
	{
		static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("SecPlayerPrefs stand-in key"));

		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

		public static string GetString(string key, string defaultValue)
		{
			if (!PlayerPrefs.HasKey(key)) return defaultValue;
			byte[] data = Convert.FromBase64String(PlayerPrefs.GetString(key));
			using (Aes aes = Aes.Create())
			{
				aes.Key = SecurePlayerPrefs.key;
				return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
			}
		}

		public static void SetString(string key, string value)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = SecurePlayerPrefs.key;
				aes.GenerateIV();
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
				byte[] data = new byte[16 + cipher.Length];
				aes.IV.CopyTo(data, 0);
				cipher.CopyTo(data, 16);
				PlayerPrefs.SetString(key, Convert.ToBase64String(data));
			}
		}

		public static void Save() { PlayerPrefs.Save(); }
	}
}
