/*
 * Joins a list's ImportValue display strings with semicolons, each in ToDisplay's default quoted
 * form.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Model.ImporterCommon {

    public static class ImportValueUtil {
        public static string ToDisplay(this List<ImportValue> importValues) =>
            string.Join(";", importValues.Select(iv => iv.ToDisplay()));
    }
}
