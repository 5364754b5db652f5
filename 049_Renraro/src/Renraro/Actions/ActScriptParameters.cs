using System;
using System.Collections.Generic;

namespace Renraro.Actions
{
    /// <summary>The named values a script method is called with.</summary>
    public class ActScriptParameters : Dictionary<string, object>
    {
        public ActScriptParameters() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
