using System.Text.RegularExpressions;

namespace CysaZo
{
    public class RegexUtilities
    {
        /// <summary>
        /// True when the text is exactly one letter.
        /// </summary>
        public bool IsBuchstabe(string strIn)
        {
            return strIn != null && Regex.IsMatch(strIn, @"^\p{L}$");
        }
    }
}
