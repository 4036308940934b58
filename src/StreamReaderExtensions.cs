/*
 * Extension methods that read the next whitespace-separated token from a StreamReader. Leading
 * spaces, tabs, CR and LF are skipped, then characters are gathered up to the next such character,
 * which is consumed. At end of stream they return an empty string. The ref overload also adds one
 * to a caller's line counter for each LF it consumes.
 */
using System.IO;
namespace PolygonMatcher
{
    public static class StreamReaderExtensions
    {
        public static string NextToken(this StreamReader r)
        {
            char c;
            string s = "";
            int i;
            // Skips whitespace and keeps the first non-whitespace character.
            while ((i = r.Read()) != -1)
            {
                c = (char)i;
                if (c == ' ' || c == '\n' || c == '\r' || c == '\t') {
                    continue;
                }
                s += c;
                break;
            }
            // For example, on "  12 34" the first call returns "12" and eats the following space,
            // so the next call returns "34".
            while ((i = r.Read()) != -1)
            {
                c = (char)i;
                if (c == ' ' || c == '\n' || c == '\r' || c == '\t')
                {
                    break;
                }
                s += c;
            }
            return s;
        }
        public static string NextToken(this StreamReader r, ref int line)
        {
            char c;
            string s = "";
            int i;
            while ((i = r.Read()) != -1)
            {
                c = (char)i;
                if (c == ' ' || c == '\n' || c == '\r' || c == '\t')
                {
                    if (c == '\n') ++line;
                    continue;
                }
                s += c;
                break;
            }
            while ((i = r.Read()) != -1)
            {
                c = (char)i;
                if (c == ' ' || c == '\n' || c == '\r' || c == '\t')
                {
                    if (c == '\n') ++line;
                    break;
                }
                s += c;
            }
            return s;
        }
    }
}
