// Stand-in for the Norrovia host API: a readable dump of an object's public properties (for debug logs).
using System.Collections;
using System.Linq;
using System.Text;

namespace Norrovia.SystemTools
{
    public static class ObjectToString
    {
        public static string Output(object value)
        {
            if (value == null)
            {
                return "null";
            }

            if (value is IEnumerable items && !(value is string))
            {
                return "[" + string.Join(", ", items.Cast<object>().Select(item => item?.ToString())) + "]";
            }

            var text = new StringBuilder(value.GetType().Name);
            foreach (var property in value.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                text.Append(' ').Append(property.Name).Append('=').Append(property.GetValue(value));
            }

            return text.ToString();
        }
    }
}
