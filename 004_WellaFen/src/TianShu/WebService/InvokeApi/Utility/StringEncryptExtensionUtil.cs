/*
 * Derives short lowercase hash strings from text. ToMd5 lowercases the output of
 * Md5Core.GetHashString, ToShortMd5 keeps its first 16 characters, and Encrypt applies that to the
 * password with a fixed suffix appended.
 */
namespace WellaFen.TianShu.WebService.InvokeApi.Utility
{
    public static class StringEncryptExtensionUtil
    {
        public static string ToMd5(this string str)
        {
            var ret = Md5Core.GetHashString(str);

            return ret.ToLower();
        }

        public static string ToShortMd5(this string str)
        {
            // Substring throws ArgumentOutOfRangeException if the hash string has fewer than 16
            // characters.
            return str.ToMd5().Substring(0, 16);
        }

        internal static string Encrypt(this string password)
        {
            if (null == password)
            {
                throw new System.ArgumentNullException("password");
            }

            return (password + "_WellaFen").ToShortMd5();
        }


    }
}
