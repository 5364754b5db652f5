using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    [Serializable]
    public class ConversionFormatList : List<ConversionFormat>, ICloneable
    {
        /// <summary>The formats users made (not the system formats).</summary>
        public ConversionFormatList UserFormats
        {
            get
            {
                ConversionFormatList formats = new ConversionFormatList();
                formats.AddRange(FindAll(cf => !cf.IsSystemFormat));
                return formats;
            }
        }

        /// <summary>Null when no format has the id.</summary>
        public ConversionFormat GetConversionFormatByConversionFormatId(int conversionFormatId)
        {
            return Find(cf => cf.ConversionFormatId == conversionFormatId);
        }

        /// <summary>A new list holding copies of the formats.</summary>
        public object Clone()
        {
            ConversionFormatList clone = new ConversionFormatList();
            foreach (ConversionFormat cf in this)
                clone.Add(cf.Copy());
            return clone;
        }
    }
}
