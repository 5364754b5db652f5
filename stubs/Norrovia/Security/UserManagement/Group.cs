// Stand-in for the Norrovia host API: a user group; the stand-in host keeps its groups in memory.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Norrovia.Security.UserManagement
{
    public class Group
    {
        private static readonly ConcurrentDictionary<int, Group> groups = new ConcurrentDictionary<int, Group>();

        private static int lastId;

        public Group(string name)
        {
            Name = name;
        }

        public static IDictionary<int, Group> AllGroups => groups;

        public int ID { get; private set; }

        public int ParentID { get; set; }

        public string Name { get; set; }

        public void Save()
        {
            if (ID == 0)
            {
                ID = Interlocked.Increment(ref lastId);
            }

            groups[ID] = this;
        }
    }
}
