// Stand-in for the Norrovia host API: a custom product field.

using System;
using System.Collections.Generic;

namespace Norrovia.Ecommerce.Products
{
    public class ProductField
    {
        private readonly FieldType fieldType;

        public ProductField(string systemName, FieldType fieldType)
        {
            SystemName = systemName;
            this.fieldType = fieldType;
        }

        public string SystemName { get; }

        public FieldType GetFieldType()
        {
            return fieldType;
        }
    
        private static readonly Dictionary<string, ProductField> EditableFields = new Dictionary<string, ProductField>(StringComparer.OrdinalIgnoreCase);

        public string Name { get; set; }

        public ProductFieldSectionType Section { get; set; }

        /// <summary>The custom product fields of the stand-in host, by system name.</summary>
        public static Dictionary<string, ProductField> GetAllEditableProductFields()
        {
            lock (EditableFields)
            {
                return new Dictionary<string, ProductField>(EditableFields, StringComparer.OrdinalIgnoreCase);
            }
        }

        public static void Register(ProductField field)
        {
            lock (EditableFields)
            {
                EditableFields[field.SystemName] = field;
            }
        }
}
}
