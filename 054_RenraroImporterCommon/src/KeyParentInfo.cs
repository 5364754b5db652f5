/*
 * Holds which kind of parent designator a key uses, whether it is on the from or the to side, and
 * the column that holds it, with flags that test for each kind.
 */
namespace Renraro.ImporterCommon
{
   public class KeyParentInfo
   {
      private readonly ParentDesignatorKind _parentDesignatorKind;
      /// <summary>
      /// Null when no column is given; the constructor allows that for any kind.
      /// </summary>
      private readonly int? _parentDesignatorColumnIndex;
      private readonly ParentFromOrToKind _parentFromOrToKind;

      public KeyParentInfo(ParentDesignatorKind parentDesignatorKind, ParentFromOrToKind parentFromOrToKind, int? parentDesignatorColumnIndex = null)
      {
         _parentDesignatorKind = parentDesignatorKind;
         _parentDesignatorColumnIndex = parentDesignatorColumnIndex;
         _parentFromOrToKind = parentFromOrToKind;
      }

      public ParentDesignatorKind ParentDesignatorKind
      {
         get { return _parentDesignatorKind; }
      }

      public ParentFromOrToKind ParentFromOrToKind
      {
         get { return _parentFromOrToKind; }
      }

      public bool HasParentPath
      {
         get { return _parentDesignatorKind == ParentDesignatorKind.ParentPath; }
      }

      public bool HasParent
      {
         get { return _parentDesignatorKind == ParentDesignatorKind.Parent; }
      }

      public bool HasParentId
      {
         get { return _parentDesignatorKind == ParentDesignatorKind.ParentId; }
      }

      public bool HasAnyParentDesignator
      {
         // True for every kind except None.
         get { return _parentDesignatorKind != ParentDesignatorKind.None; }
      }

      public int ParentDesignatorColumnIndex
      {
         // Throws for None; for other kinds, .Value throws InvalidOperationException if no column
         // index was passed to the constructor.
         get { return _parentDesignatorKind == ParentDesignatorKind.None ? throw new System.Exception("No parent designator assigned to key info, so can't get ParentDesignatorColumnIndex.") : _parentDesignatorColumnIndex.Value; }
      }

      public override string ToString()
      {
         // Other kinds print their enum name, for example ParentId.
         return _parentDesignatorKind == ParentDesignatorKind.None ? "No Parent-designator" : $"{_parentDesignatorKind}";
      }
   }
}
