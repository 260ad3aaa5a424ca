/*
 * String helpers that strip characters, either those in a caller-given list or everything outside
 * a fixed allowed set.
 */
using System.Text.RegularExpressions;

namespace Taltelor.EnterpriseBlazor.Extensions
{
    public static class StringExtensions
    {
        public static string Filter(this string str, List<char> charsToRemove)
        {
            // Removes each listed character in turn, starting from the input; with an empty list
            // the input comes back unchanged, so ['-', ' '] turns "a-b c" into "abc".
            return charsToRemove.Aggregate(str, (current, c) => current.Replace(c.ToString(), string.Empty));
        }

        public static string RemoveSpaceAndSpecialChars(this string str)
        {
            // Drops every run of characters other than ASCII letters, digits, underscore and dot,
            // so "my file-1.pdf" becomes "myfile1.pdf".
            string result = Regex.Replace(str, @"[^a-zA-Z0-9_.]+", "", RegexOptions.Compiled).Replace(" ", string.Empty);

            return result;
        }
    }
}
