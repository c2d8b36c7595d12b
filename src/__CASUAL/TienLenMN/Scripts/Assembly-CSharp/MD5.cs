using System.Text;

// The project's MD5 helper (base of MD5CryptoServiceProvider): digest of a string's UTF-8 bytes.
public class MD5
{
	public static byte[] GetMd5Bytes(string text)
	{
		return System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
	}
}
