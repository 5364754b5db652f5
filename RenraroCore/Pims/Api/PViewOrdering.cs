using System;
using System.Globalization;

namespace Pims.Api
{
    /// <summary>
    /// The order items are shown in: their stored order (the item store keeps items in id order)
    /// or their values, in the sort order of the values' language.
    /// </summary>
    public class PViewOrdering
    {
        public int CompareItems(PRow x, PRow y) => x.ItemID.CompareTo(y.ItemID);

        public int CompareValues(string x, string y, string language)
        {
            CultureInfo culture = string.IsNullOrEmpty(language) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(language);
            return string.Compare(x, y, culture, CompareOptions.IgnoreCase);
        }
    }
}
