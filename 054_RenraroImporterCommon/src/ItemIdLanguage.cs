/*
 * Pairs an item id with a language for use as a dictionary key, with a comparer that matches ids
 * exactly and languages ignoring case.
 */
using System;
using System.Collections.Generic;
using Renraro.Utils;

namespace Renraro.ImporterCommon
{
   public class ItemIdLanguage
   {
      public readonly int ItemId;
      public readonly string Language;

      public ItemIdLanguage(int itemId, string language)
      {
         ItemId = itemId;
         // Null becomes empty, so the comparer's case-insensitive hash never receives null, which
         // would throw.
         Language = language ?? "";
      }

      public override string ToString()
      {
         return string.Format("{0} - {1}", ItemId, Language);
      }
   }

   public class ItemIdLanguageEqualityComparer : IEqualityComparer<ItemIdLanguage>
   {
      bool IEqualityComparer<ItemIdLanguage>.Equals(ItemIdLanguage x, ItemIdLanguage y)
      {
         return (x.ItemId == y.ItemId) && StringComparer.OrdinalIgnoreCase.Equals(x.Language, y.Language);
      }

      int IEqualityComparer<ItemIdLanguage>.GetHashCode(ItemIdLanguage obj)
      {
         return HashUtil.CombineHashCodes(obj.ItemId.GetHashCode(), StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Language));
      }
   }
}
