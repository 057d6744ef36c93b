/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 uppercase hex
 * characters.
 */
using System.Security.Cryptography;
using System.Text;

namespace WellaFen.TianShu.WebService.InvokeApi.Utility
{
  /// <summary>
  /// MD5 摘要计算
  /// </summary>
  internal static class Md5Core
  {
    /// <summary>
    /// 计算字符串（UTF-8）的 MD5 值，返回大写十六进制字符串
    /// </summary>
    public static string GetHashString(string str)
    {
      using (var md5 = MD5.Create())
      {
        var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
        var sb = new StringBuilder(hash.Length * 2);
        foreach (var b in hash)
        {
          // X2 pads each byte to two digits, e.g. 10 becomes 0A.
          sb.Append(b.ToString("X2"));
        }

        return sb.ToString();
      }
    }
  }
}
