// Stand-in for the Norrovia host API: custom field types of the stand-in host, kept in memory.
using System.Collections.Generic;
using System.Linq;

namespace Norrovia.Ecommerce.Products
{
    public class FieldTypeService
    {
        public static FieldTypeService Instance { get; } = new FieldTypeService();

        private readonly List<FieldType> fieldTypes = new List<FieldType>();

        public FieldType GetById(int id)
        {
            lock (fieldTypes)
            {
                return fieldTypes.FirstOrDefault(t => t.Id == id);
            }
        }

        public IEnumerable<FieldType> GetFieldTypes(bool includeCustom)
        {
            lock (fieldTypes)
            {
                return fieldTypes.ToList();
            }
        }

        public void Save(FieldType fieldType)
        {
            lock (fieldTypes)
            {
                if (fieldType.Id == 0)
                {
                    fieldType.Id = fieldTypes.Count == 0 ? 1 : fieldTypes.Max(t => t.Id) + 1;
                }

                if (!fieldTypes.Contains(fieldType))
                {
                    fieldTypes.Add(fieldType);
                }
            }
        }
    }
}
