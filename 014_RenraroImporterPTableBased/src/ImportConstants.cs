/*
 * Holds import constants: a marker string, and the model data types the importer supports, listed
 * in a fixed order.
 */
using System.Collections.Generic;
using static Renraro.Model.DataType;

namespace Renraro.ImporterPTableBased
{
    public static class ImportConstants
    {
        public static string DeleteValues = "[DeleteValues]";
        public static List<Renraro.Model.DataType> ImportSupportedDataTypes = new List<Renraro.Model.DataType>
        { 
            Reference,
            Text,
            LongText,
            Enum,
            ListReference
        };
    };
}
