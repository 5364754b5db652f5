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

        public static bool IsEmptyType(this TypeCode typeCode) => typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull;

        public static bool IsString(this TypeCode typeCode) => typeCode == TypeCode.String;

        public static bool IsChar(this TypeCode typeCode) => typeCode == TypeCode.Char;

        public static bool IsBooleanType(this TypeCode typeCode) => typeCode == TypeCode.Boolean;

        public static bool IsDateTimeType(this TypeCode typeCode) => typeCode == TypeCode.DateTime;

        public static bool IsIntegerType(this TypeCode typeCode) => typeCode >= TypeCode.SByte && typeCode <= TypeCode.UInt64;

        /// <summary>Integers and floating-point numbers alike.</summary>
        public static bool IsNumericType(this TypeCode typeCode) => typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal;
    }
}
