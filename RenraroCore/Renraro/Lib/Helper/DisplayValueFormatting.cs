using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pims;
using Pims.Api;
using Pims.Dal;

namespace Renraro.Lib.Helper
{
    /// <summary>
    /// Formulas: a text value that names other features in square brackets, e.g.
    /// "Describe [Name] in [Color]". Resolving puts the item's display texts of those features in.
    /// </summary>
    public class DisplayValueFormatting
    {
        private static readonly Regex reference = new Regex(@"\[([^\[\]]+)\]");
        private readonly ISesInfo sesInfo;

        public DisplayValueFormatting(ISesInfo sesInfo)
        {
            this.sesInfo = sesInfo;
        }

        private static IEnumerable<(string language, string text)> texts(IValueBase value)
        {
            if (value is ValueSingleVariant variant)
                return variant.Select(kv => (kv.Key, kv.Value.String));
            return new[] { ((string)null, value?.GetString(null)) };
        }

        /// <summary>The names of the features the formula refers to (known features only), or null when it refers to none.</summary>
        public List<string> FormulaFeatures(IValueBase formula)
        {
            List<string> names = texts(formula)
                .SelectMany(t => reference.Matches(t.text ?? "").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value.Trim()))
                .Where(n => sesInfo.Cache.Features.TryGetValue(n, out _))
                .Distinct()
                .ToList();
            return names.Count > 0 ? names : null;
        }

        /// <summary>Sets the row's display text of the formula's feature to the resolved formula, per language.</summary>
        public void UpdateDisplayValues(IValueBase formula, PRow row)
        {
            foreach (var (language, text) in texts(formula))
            {
                string resolved = reference.Replace(text ?? "", m =>
                {
                    if (!sesInfo.Cache.Features.TryGetValue(m.Groups[1].Value.Trim(), out ICFeature cFeature))
                        return m.Value;
                    var feature = new Feature(cFeature, new List<string>());
                    return row.GetDisplayValue(feature, language) ?? "";
                });
                row.SetDisplayValue(formula.Feature, language, resolved);
            }
        }
    }
}
