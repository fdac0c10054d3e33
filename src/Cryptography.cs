using System.Text;

/// <summary>
/// Hash helpers for comparing save data with the server.
/// </summary>
public static class Cryptography
{
    // Lowercase hex MD5 of the UTF-8 bytes.
    public static string MakeMD5Hash(string input)
    {
        using (var md5 = System.Security.Cryptography.MD5.Create())
        {
            StringBuilder hex = new StringBuilder();
            foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                hex.Append(b.ToString("x2"));
            return hex.ToString();
        }
    }
}
