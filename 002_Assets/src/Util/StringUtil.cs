/*
 * Converts text to and from Base64 through UTF-8 bytes; both methods catch every exception and
 * return an empty string, so failures look like empty input.
 */
using System;
using System.Text;

public class StringUtil : MD5
{
	#region Base64转码
	/// <summary>
	/// 将普通字符串转换为Base64编码（用于处理传递的中文字符串）
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string ToBase64String(string str)
	{
		try
		{
			Encoding encode = Encoding.UTF8;
			byte[] bytes = encode.GetBytes(str);
			return Convert.ToBase64String(bytes, 0, bytes.Length);
		}
		catch (Exception)
		{
			// A null str makes GetBytes throw and ends here.
			return string.Empty;
		}
	}

	/// <summary>
	/// Base64编码字符串转为普通字符串（用于处理传递的中文字符串）
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string Base64ToCommonString(string str)
	{
		try
		{
			// Malformed input, such as a length not divisible by four, throws and falls to the
			// catch.
			byte[] outputb = Convert.FromBase64String(str);
			return Encoding.UTF8.GetString(outputb);
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}
	#endregion
}
