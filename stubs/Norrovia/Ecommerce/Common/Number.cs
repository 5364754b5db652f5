// Stand-in for the Norrovia host API: a numbering series (prefix, counter, postfix), kept in memory by the stand-in host.
using System.Collections.Concurrent;
using System.Globalization;

namespace Norrovia.Ecommerce.Common
{
    public class Number
    {
        private static readonly ConcurrentDictionary<string, Number> numbers = new ConcurrentDictionary<string, Number>();

        private long counter;

        public string ID { get; set; }

        public string Type { get; set; }

        public string Description { get; set; }

        public string Prefix { get; set; }

        public string PostFix { get; set; }

        public int Add { get; set; } = 1;

        public bool Editable { get; set; }

        public static Number GetNumberById(string id)
        {
            return numbers.TryGetValue(id, out var number) ? number : null;
        }

        public void Save()
        {
            numbers[ID] = this;
        }

        public string NewNumber()
        {
            lock (this)
            {
                counter += Add;
                return Prefix + counter.ToString(CultureInfo.InvariantCulture) + PostFix;
            }
        }
    }
}
