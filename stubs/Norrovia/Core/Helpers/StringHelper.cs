// Stand-in for the Norrovia host API: string helpers.
using System.Security.Cryptography;
using System.Text;

namespace Norrovia.Core.Helpers
{
    public static class StringHelper
    {
        public static string Md5HashToString(string value)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                var text = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    text.Append(b.ToString("x2"));
                }

                return text.ToString();
            }
        }
    }
}
