using System.IO;
namespace PolygonMatcher
{
    static class extension
    {
        public static string NextToken(this StreamReader reader)
        {
            string token = "";
            char c;
            while (reader.Peek() >= 0)
            {
                c = (char)reader.Read();

                if (c != '\n' && c != '\r' && c != ' ')
                {
                    if (c != '\t')
                        token += c;


                    while (reader.Peek() >= 0)
                    {
                        c = (char)reader.Read();
                        if (c == '\n' || c == '\r' || c == ' ' || c == '\t')
                            break;
                        token += c;
                    }
                    break;
                }
            }

            return token;
        }

        public static string NextToken(this StreamReader reader, ref int count)
        {
            string token = "";
            char c;
            count = 0;
            while (reader.Peek() >= 0)
            {
                c = (char)reader.Read();
                if (c == '\n' || c == '\r')
                    count++;
                if (c != '\n' && c != '\r' && c != ' ')
                {
                    if (c != '\t')
                        token += c;


                    while (reader.Peek() >= 0)
                    {
                        c = (char)reader.Read();
                        if (c == '\n' || c == '\r')
                            count++;
                        if (c == '\n' || c == '\r' || c == ' ' || c == '\t')
                            break;
                        token += c;
                    }
                    break;
                }
            }

            return token;
        }
    }
}
