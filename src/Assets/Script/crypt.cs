using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

// AES-256 (CBC) of the save text: the 32-character key, and the IV from the first 16 characters of its string
public class crypt : MonoBehaviour {

	Aes MakeAes(string key, string iv) {
		Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes(key);
		aes.IV = Encoding.UTF8.GetBytes(iv.Substring(0, 16));
		return aes;
	}

	public string Encrypt(string key, string iv, string text) {
		using(Aes aes = MakeAes(key, iv)) {
			byte[] src = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(src, 0, src.Length));
		}
	}

	public string Decrypt(string key, string iv, string text) {
		using(Aes aes = MakeAes(key, iv)) {
			byte[] src = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(src, 0, src.Length));
		}
	}
}
