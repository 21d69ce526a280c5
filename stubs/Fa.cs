// Replacement for the Persian text helper (System.Collections.Fa) that src/ calls: isFarsi tells
// an Arabic-script letter; faConvert and faConvertLine shape Persian and Arabic letters into their
// joined presentation forms (isolated, final, initial, medial, by each neighbour's joining, with
// the lam-alef ligatures) and put the text in right-to-left display order, keeping runs of Latin
// letters and digits in their own order.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace System.Collections
{
    public static class Fa
    {
        // Letter, then its isolated, final, initial and medial forms; right-joining letters have
        // no initial or medial form.
        static readonly Dictionary<char, char[]> forms = new Dictionary<char, char[]>();
        static readonly Dictionary<char, char[]> lamAlef = new Dictionary<char, char[]>
        {
            { '\u0627', new[] { '\uFEFB', '\uFEFC' } }, { '\u0622', new[] { '\uFEF5', '\uFEF6' } },
            { '\u0623', new[] { '\uFEF7', '\uFEF8' } }, { '\u0625', new[] { '\uFEF9', '\uFEFA' } },
        };
        const char Lam = '\u0644', Tatweel = '\u0640';

        static Fa()
        {
            // Arabic Presentation Forms-B, from hamza (FE80) on, in the order of the letters.
            string letters = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
            string rightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
            char next = '\uFE80';
            foreach (char c in letters)
            {
                int count = c == '\u0621' ? 1 : rightJoining.IndexOf(c) >= 0 ? 2 : 4;
                forms[c] = Enumerable.Range(0, count).Select(i => (char)(next + i)).ToArray();
                next += (char)count;
            }
            // Persian letters, in Arabic Presentation Forms-A.
            forms['\u067E'] = new[] { '\uFB56', '\uFB57', '\uFB58', '\uFB59' };
            forms['\u0686'] = new[] { '\uFB7A', '\uFB7B', '\uFB7C', '\uFB7D' };
            forms['\u0698'] = new[] { '\uFB8A', '\uFB8B' };
            forms['\u06A9'] = new[] { '\uFB8E', '\uFB8F', '\uFB90', '\uFB91' };
            forms['\u06AF'] = new[] { '\uFB92', '\uFB93', '\uFB94', '\uFB95' };
            forms['\u06CC'] = new[] { '\uFBFC', '\uFBFD', '\uFBFE', '\uFBFF' };
        }

        public static bool isFarsi(char c)
        {
            return c >= '\u0621' && c <= '\u064A' || c >= '\u066E' && c <= '\u06D3' || c >= '\u06FA' && c <= '\u06FF'
                || c >= '\uFB50' && c <= '\uFDFF' || c >= '\uFE70' && c <= '\uFEFC';
        }

        static bool Transparent(char c) { return c >= '\u064B' && c <= '\u0652' || c == '\u0670'; }
        static bool JoinsForward(char c) { return c == Tatweel || forms.TryGetValue(c, out char[] f) && f.Length == 4; }
        static bool JoinsBack(char c) { return c == Tatweel || forms.TryGetValue(c, out char[] f) && f.Length > 1; }

        static char Neighbour(string s, int i, int step)
        {
            for (i += step; i >= 0 && i < s.Length; i += step)
                if (!Transparent(s[i])) return s[i];
            return '\0';
        }

        static string Shape(string line)
        {
            var shaped = new StringBuilder();
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (!forms.TryGetValue(c, out char[] f)) { shaped.Append(c); continue; }
                bool joinsPrevious = JoinsBack(c) && JoinsForward(Neighbour(line, i, -1));
                if (c == Lam && i + 1 < line.Length && lamAlef.TryGetValue(line[i + 1], out char[] ligature))
                {
                    shaped.Append(ligature[joinsPrevious ? 1 : 0]);
                    i++;
                    continue;
                }
                bool joinsNext = f.Length == 4 && JoinsBack(Neighbour(line, i, 1));
                shaped.Append(joinsPrevious && joinsNext ? f[3] : joinsNext ? f[2] : joinsPrevious ? f[1] : f[0]);
            }
            return shaped.ToString();
        }

        static int Direction(char c)
        {
            if (isFarsi(c)) return -1;
            return char.IsLetterOrDigit(c) ? 1 : 0;
        }

        static char Mirror(char c)
        {
            const string pairs = "()[]{}<>";
            int i = pairs.IndexOf(c);
            return i < 0 ? c : pairs[i ^ 1];
        }

        /// <summary>One line: shaped, then in right-to-left display order.</summary>
        public static string faConvertLine(string line)
        {
            if (string.IsNullOrEmpty(line)) return line ?? "";
            string shaped = Shape(line);
            int[] dir = shaped.Select(Direction).ToArray();
            for (int i = 0; i < dir.Length; i++)
            {
                if (dir[i] != 0) continue;
                int before = i - 1, after = i;
                while (after < dir.Length && dir[after] == 0) after++;
                int d = before >= 0 && after < dir.Length && dir[before] == 1 && dir[after] == 1 ? 1 : -1;
                for (; i < after; i++) dir[i] = d;
                i--;
            }
            var visual = new StringBuilder();
            for (int end = shaped.Length; end > 0;)
            {
                int start = end - 1;
                while (start > 0 && dir[start - 1] == dir[end - 1]) start--;
                if (dir[end - 1] == 1) visual.Append(shaped, start, end - start);
                else for (int i = end - 1; i >= start; i--) visual.Append(Mirror(shaped[i]));
                end = start;
            }
            return visual.ToString();
        }

        /// <summary>A whole text, line by line, the lines kept in their order.</summary>
        public static string faConvert(string text)
        {
            if (string.IsNullOrEmpty(text)) return text ?? "";
            return string.Join("\n", text.Split('\n').Select(faConvertLine));
        }
    }
}
