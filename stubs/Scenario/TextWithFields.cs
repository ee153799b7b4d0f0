// Stand-in for the studio's scenario engine: the scenario line parser (words and `&tag=value` fields).
using System.Collections.Generic;

namespace RENNOVIA.Services.CrossPromotion
{
    // A line is words split by whitespace. An element that starts with '&' is a field; it ends at
    // the next '\u0002' when no other field starts before it (so its value may hold spaces), else
    // at the next whitespace. '\u0001' and '\u0002' are not part of the elements.
    public static class TextWithFields
    {
        const char End = '\u0002';

        public static IEnumerable<string> ParseElements(string line)
        {
            var res = new List<string>();
            int n = line?.Length ?? 0, i = 0;
            while (i < n)
            {
                char c = line[i];
                if (char.IsWhiteSpace(c) || c == '\u0001' || c == End) { i++; continue; }
                int e = -1;
                if (c == '&')
                {
                    e = line.IndexOf(End, i);
                    int next = line.IndexOf(" &", i);
                    if (next >= 0 && next < e) e = -1;
                }
                if (e < 0)
                {
                    e = i;
                    while (e < n && !char.IsWhiteSpace(line[e]) && line[e] != End) e++;
                }
                res.Add(line.Substring(i, e - i).Replace("\u0001", ""));
                i = e + 1;
            }
            return res;
        }

        public static bool IsTag(string element, string tag) => element != null && element.StartsWith(tag);

        // "&object=3" -> "3": keeps what follows the tag's '='.
        public static void TagAndData(ref string element)
        {
            if (element == null) return;
            element = element.Substring(element.IndexOf('=') + 1).Trim(End);
        }
    }
}
