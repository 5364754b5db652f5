using System.Collections.Generic;

namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Binary data are equal when their checksums and sizes match (or, without checksums, their file names).
    /// </summary>
    public class BinaryDataEqualityComparer : IEqualityComparer<IBinaryData>
    {
        public bool Equals(IBinaryData x, IBinaryData y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            if (x.CheckSum.HasValue && y.CheckSum.HasValue)
                return x.CheckSum == y.CheckSum && x.Size == y.Size;
            return string.Equals(x.FileNameWithExtension, y.FileNameWithExtension, System.StringComparison.OrdinalIgnoreCase) && x.Size == y.Size;
        }

        public int GetHashCode(IBinaryData obj)
        {
            return obj.Size.GetHashCode();
        }
    }
}
