using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>The languages of a query result's columns.</summary>
    public class PColumnCultures
    {
        public PColumnCultures(IEnumerable<string> languages)
        {
            Languages = languages;
        }

        public IEnumerable<string> Languages { get; }
    }
}
