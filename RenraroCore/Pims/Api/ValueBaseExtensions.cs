using System;
using System.Collections.Generic;

namespace Pims.Api
{
    public static class ValueBaseExtensions
    {
        /// <summary>The languages a localized value holds (none for a language-invariant value).</summary>
        public static IEnumerable<string> GetVariants(this IValueBase value)
        {
            return value is ValueSingleVariant singleVariant ? singleVariant.Languages
                : value is ValueMultiVariant multiVariant ? multiVariant.Languages
                : Array.Empty<string>();
        }
    }
}
