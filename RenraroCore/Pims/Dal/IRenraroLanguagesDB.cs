using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The data languages.</summary>
    public interface IRenraroLanguagesDB
    {
        IEnumerable<RenraroLanguage> GetActiveLanguages();
    }
}
