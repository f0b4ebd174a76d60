using System.Text;

// MD5 digests as lower-case hex strings (StringUtil derives from it).
public class MD5
{
	public static string GetMd5String(string source)
	{
		using (var md5 = System.Security.Cryptography.MD5.Create())
		{
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(source));
			var sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
