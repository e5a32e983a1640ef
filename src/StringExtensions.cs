/*
 * Provides string helpers for cutting scraped text around markers, removing or replacing
 * substrings and keeping only digits. It also encrypts text with RSA. The key pair is kept in a
 * named key container, so EncryptRSA and DecryptRSA round-trip when they use the same key name for
 * the same user.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin
{
    public static class StringExtensions
    {
        public static string SplitLast(this string text, string separator, bool includeSeparator)
        {
            var index = text.LastIndexOf(separator);
            // With separator "/", "a/b/c" gives "c", or "/c" when includeSeparator is true. Text
            // with no separator comes back whole.
            return index < 0 ? text : text.Substring(includeSeparator ? index : index + separator.Length);
        }

        public static string SplitBeforeLast(this string text, string separator)
        {
            var index = text.LastIndexOf(separator);
            return index < 0 ? text : text.Substring(0, index);
        }

        public static string GetAfter(this string text, string separator)
        {
            var index = text.IndexOf(separator);
            return index < 0 ? text : text.Substring(index + separator.Length);
        }

        public static string GetBetween(this string text, string start, string end)
        {
            var from = text.IndexOf(start);
            if (from < 0) return "";
            from += start.Length;
            // Looks for end only after start: "x[1]y[2]" with "[" and "]" gives "1". A missing
            // start or end gives "".
            var to = text.IndexOf(end, from);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        public static string[] Split(this string text, string separator, System.StringSplitOptions options) => text.Split(new[] { separator }, options);

        public static string ReplaceByEmpty(this string text, params string[] values)
        {
            // Applies each removal to the previous result in turn. Empty values are skipped
            // because String.Replace rejects an empty oldValue.
            return values.Where(x => !string.IsNullOrEmpty(x)).Aggregate(text, (current, value) => current.Replace(value, ""));
        }

        public static string ReplaceFirst(this string text, string oldValue, string newValue)
        {
            var index = text.IndexOf(oldValue);
            return index < 0 ? text : text.Substring(0, index) + newValue + text.Substring(index + oldValue.Length);
        }

        public static string ExtractNumber(this string text) => new string(text.Where(char.IsDigit).ToArray());

        public static bool IsNotNullOrEmpty(this string text) => !string.IsNullOrEmpty(text);

        /// <summary>
        /// Opens the persisted key container of that name, creating a key pair if none exists yet.
        /// </summary>
        private static RSACryptoServiceProvider Rsa(string key) => new RSACryptoServiceProvider(new CspParameters { KeyContainerName = key });

        public static string EncryptRSA(this string text, string key)
        {
            // Passing true selects OAEP padding, which limits one call's plaintext to a size set
            // by the key.
            using (var rsa = Rsa(key)) return System.Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
        }

        public static string DecryptRSA(this string text, string key)
        {
            using (var rsa = Rsa(key)) return Encoding.UTF8.GetString(rsa.Decrypt(System.Convert.FromBase64String(text), true));
        }
    }
}
