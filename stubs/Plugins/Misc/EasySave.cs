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

	// AES-256-CBC, key: the password's SHA-256; a random IV leads the file.
	static Aes Cipher()
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(encryptionPassword));
		return aes;
	}

	public static void saveString(string value, string fileName)
	{
		byte[] data = Encoding.UTF8.GetBytes(value);
		if (encryptionOn) {
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			using (Aes aes = Cipher()) data = [.. iv, .. aes.EncryptCbc(data, iv)];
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
			try { using (Aes aes = Cipher()) data = aes.DecryptCbc(data.AsSpan(16), iv); }
			catch (CryptographicException) { return null; }
		}
		return Encoding.UTF8.GetString(data);
	}
}
