/*
 * Optional AES-CBC encryption of byte arrays. The key is fixed and made once by SHA-256 hashing a
 * constant phrase, giving 32 bytes and therefore AES-256.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Encryption
{
	public enum Scheme
	{
		PlainText,
		Default
	}

	private const int _ivLength = 16;
	private static readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes("Floating islands save file"));

	public static byte[] Encrypt(byte[] data, Scheme scheme)
	{
		if (scheme == Scheme.PlainText)
		{
			return data;
		}
		using (Aes aes = Aes.Create())
		{
			aes.Key = _key;
			// Aes.Create generates a random IV for each call; EncryptCbc pads with PKCS7 by
			// default.
			byte[] cipherText = aes.EncryptCbc(data, aes.IV);
			// The output is the 16-byte IV followed by the ciphertext. Example: 20 plaintext bytes
			// pad to 32, for 48 bytes in all.
			byte[] result = new byte[_ivLength + cipherText.Length];
			aes.IV.CopyTo(result, 0);
			cipherText.CopyTo(result, _ivLength);
			return result;
		}
	}

	public static byte[] Decrypt(byte[] data, Scheme scheme)
	{
		if (scheme == Scheme.PlainText)
		{
			return data;
		}
		using (Aes aes = Aes.Create())
		{
			aes.Key = _key;
			// Splits the IV off the front again. Data shorter than 16 bytes throws in AsSpan, and
			// wrong or corrupted data normally fails the padding check with
			// CryptographicException.
			return aes.DecryptCbc(data.AsSpan(_ivLength), data.AsSpan(0, _ivLength));
		}
	}
}
