// Stand-in for RazorEngine (not served): a view bag whose members are set and read by name.
using System.Collections.Generic;
using System.Dynamic;

namespace RazorEngine.Templating
{
    public class DynamicViewBag : DynamicObject
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            values.TryGetValue(binder.Name, out result);
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            values[binder.Name] = value;
            return true;
        }
    }
}
