// Stand-in for the Meridium web library (utilities, HTML parser, link editor): a list of strings that joins itself.
using System.Collections.Generic;

namespace Meridium
{
    public class StringList : List<string>
    {
        public string ToString(string separator)
        {
            return string.Join(separator, ToArray());
        }
    }
}
