// Stand-in for the Norrovia host API: calls a named public method of an add-in instance.
using System;

namespace Norrovia.Extensibility.AddIns
{
    public static class AddInManager
    {
        public static object InvokeFunction(object addIn, string functionName, object[] arguments)
        {
            if (addIn == null)
            {
                return string.Empty;
            }

            var method = addIn.GetType().GetMethod(functionName);
            return method != null ? method.Invoke(addIn, arguments) : string.Empty;
        }
    }
}
