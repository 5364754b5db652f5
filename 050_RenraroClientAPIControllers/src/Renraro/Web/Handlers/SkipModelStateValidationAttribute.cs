using System;

namespace Renraro.Web.Handlers
{
    /// <summary>
    /// Marks a controller whose actions check their arguments themselves: no model-state
    /// validation runs before them (none is configured in this host).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class SkipModelStateValidationAttribute : Attribute
    {
    }
}
