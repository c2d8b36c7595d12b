/// <summary>
/// Declares an empty subclass of MD5 that adds no members.
/// </summary>
public class MD5CryptoServiceProvider : MD5
{
}
