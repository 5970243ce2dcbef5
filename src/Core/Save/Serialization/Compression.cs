/*
 * Optionally gzips byte arrays. PlainText hands back the same array unchanged, and GZIP compresses
 * or decompresses in memory.
 */
using System.IO;
using System.IO.Compression;

public static class Compression
{
	public enum Scheme
	{
		PlainText,
		GZIP
	}

	public static byte[] Compress(byte[] data, Scheme scheme)
	{
		if (scheme == Scheme.PlainText)
		{
			return data;
		}
		using (MemoryStream output = new MemoryStream())
		{
			// The GZipStream must be disposed before ToArray, because disposing flushes its final
			// block into output. Reading earlier gives truncated data.
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
			{
				gzip.Write(data, 0, data.Length);
			}
			return output.ToArray();
		}
	}

	public static byte[] Decompress(byte[] data, Scheme scheme)
	{
		if (scheme == Scheme.PlainText)
		{
			return data;
		}
		// By default the GZipStream owns the input MemoryStream and disposes it too.
		using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
		using (MemoryStream output = new MemoryStream())
		{
			gzip.CopyTo(output);
			return output.ToArray();
		}
	}
}
