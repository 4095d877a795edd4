using System;
using System.Security.Cryptography;
using System.Text;

public static class CryptoUtil {

	/// <summary>
	/// Lower-case hex SHA-1 of the UTF-8 text, e.g. "abc" gives "a9993e36...".
	/// </summary>
	public static string Sha1Sum(string text) {
		byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(text));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}
}
