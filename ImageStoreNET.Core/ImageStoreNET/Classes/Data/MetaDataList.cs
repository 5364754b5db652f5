using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    [Serializable]
    public class MetaDataList : List<MetaData>, IMetaDataList
    {
        /// <summary>A new list holding copies of the fields.</summary>
        public MetaDataList Clone
        {
            get
            {
                MetaDataList clone = new MetaDataList();
                foreach (MetaData md in this)
                    clone.Add(md.Copy());
                return clone;
            }
        }

        /// <summary>Null when no field has the id.</summary>
        public MetaData GetMetaDataByMetaDataId(int metaDataId)
        {
            return Find(md => md.MetaDataId == metaDataId);
        }
    }
}
