// Stand-in for the RichTextSubstringHelper asset: length and prefix of a rich-text string counted in visible characters.
using System.Collections.Generic;
using System.Text;

namespace RichTextSubstringHelper
{
    public static class StringExt
    {
        // A tag is '<' ... '>'; a '<' with no '>' after it is visible text.
        static int TagEnd(string s, int i) => s[i] == '<' ? s.IndexOf('>', i) : -1;

        public static int RichTextLength(this string s)
        {
            int n = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int e = TagEnd(s, i);
                if (e < 0) n++; else i = e;
            }
            return n;
        }

        // The raw text through the n-th visible character, tags that follow it included, then closing tags for the
        // tags still open. When that reaches the end of the string the string itself is returned.
        public static string RichTextSubString(this string s, int n)
        {
            var open = new List<string>();
            int i = 0, seen = 0;
            while (i < s.Length)
            {
                int e = TagEnd(s, i);
                if (e < 0)
                {
                    if (seen == n) break;
                    seen++; i++;
                    continue;
                }
                string tag = s.Substring(i + 1, e - i - 1);
                if (tag.StartsWith("/")) { int k = open.LastIndexOf(tag.Substring(1)); if (k >= 0) open.RemoveAt(k); }
                else open.Add(tag.Split('=', ' ')[0]);
                i = e + 1;
            }
            if (i >= s.Length) return s;
            var sb = new StringBuilder(s, 0, i, i + 16);
            for (int k = open.Count - 1; k >= 0; k--) sb.Append("</").Append(open[k]).Append('>');
            return sb.ToString();
        }
    }
}
