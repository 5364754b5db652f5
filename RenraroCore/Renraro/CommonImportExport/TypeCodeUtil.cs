using System;

namespace Renraro.CommonImportExport
{
    /// <summary>The type code of a cell value (Empty for null and DBNull).</summary>
    public static class TypeCodeUtil
    {
        public static TypeCode GetTypeCodeFromValue(object value)
        {
            return value == null || value == DBNull.Value ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
        }
    }
}
