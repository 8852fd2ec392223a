// Stand-in for the EasySave file-saving package: only what the game's scripts call.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EasySave
{
	public static bool encryptionOn;
	public static string encryptionPassword = "";

	static string PathOf(string fileName) { return Path.Combine(Application.persistentDataPath, fileName); }

	// AES-256-CBC, key from the password by PBKDF2 salted with the random IV that leads the file.
	static Aes Cipher(byte[] iv)
	{
		Aes aes = Aes.Create();
		aes.Key = Rfc2898DeriveBytes.Pbkdf2(encryptionPassword, iv, 100000, HashAlgorithmName.SHA256, 32);
		return aes;
	}

	public static void saveString(string value, string fileName)
	{
		byte[] data = Encoding.UTF8.GetBytes(value);
		if (encryptionOn) {
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			using (Aes aes = Cipher(iv)) data = [.. iv, .. aes.EncryptCbc(data, iv)];
		}
		File.WriteAllBytes(PathOf(fileName), data);
	}

	// A missing or undecipherable file gives null, which the callers' parsing rejects.
	public static string loadString(string fileName)
	{
		string path = PathOf(fileName);
		if (!File.Exists(path)) return null;
		byte[] data = File.ReadAllBytes(path);
		if (encryptionOn) {
			if (data.Length < 16) return null;
			byte[] iv = data[..16];
			try { using (Aes aes = Cipher(iv)) data = aes.DecryptCbc(data.AsSpan(16), iv); }
			catch (CryptographicException) { return null; }
		}
		return Encoding.UTF8.GetString(data);
	}
}
