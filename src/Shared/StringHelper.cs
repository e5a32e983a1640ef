using System;
using System.Linq;

namespace Obsalin.Shared
{
    public static class StringHelper
    {
        public static string GetBetween(string text, string start, string end) => text.GetBetween(start, end);

        // Keeps only the digits; drops the phone when FilterPhoneInitial has lines and none starts it;
        // lays the digits into the X's of the format when their counts match.
        public static string FormatPhone(string phone, string format, string filterInitial)
        {
            var digits = phone.ExtractNumber();
            var initials = (filterInitial ?? "").Split("罥".SERT(48856926), StringSplitOptions.None).Where(x => x != "").ToList();
            if (initials.Any() && !initials.Any(x => digits.StartsWith(x))) return "";
            if (string.IsNullOrEmpty(format) || format.Count(c => c == 'X') != digits.Length) return digits;
            var index = 0;
            return new string(format.Select(c => c == 'X' ? digits[index++] : c).ToArray());
        }
    }

    public class RandomGenerator
    {
        private static readonly Random random = new Random();

        public int RandomNumber(int min, int max) => random.Next(min, max + 1);
    }
}
