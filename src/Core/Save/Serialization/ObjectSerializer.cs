/*
 * Saves an object's invariant-culture string form to a file and loads it back. Saving compresses
 * and then encrypts, and loading reverses that order, so both ends must be given the same schemes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

public static class ObjectSerializer
{
	public static void ObjectToFile(object obj, string path, Encryption.Scheme encryption, Compression.Scheme compression)
	{
		// For a string this is the text itself; a null object gives an empty string.
		byte[] data = Encoding.UTF8.GetBytes(Convert.ToString(obj, CultureInfo.InvariantCulture));
		File.WriteAllBytes(path, Encryption.Encrypt(Compression.Compress(data, compression), encryption));
	}

	public static T FileToObject<T>(string path, Encryption.Scheme encryption, Compression.Scheme compression)
	{
		byte[] data = Compression.Decompress(Encryption.Decrypt(File.ReadAllBytes(path), encryption), compression);
		// T must be a type that Convert.ChangeType supports; for string it returns the text
		// unchanged.
		return (T)Convert.ChangeType(Encoding.UTF8.GetString(data), typeof(T), CultureInfo.InvariantCulture);
	}
}
