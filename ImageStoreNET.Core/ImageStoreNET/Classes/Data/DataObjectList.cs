using System;
using System.Collections.Generic;

namespace ImageStoreNET.Classes.Data
{
    [Serializable]
    public class DataObjectList : List<DataObject>
    {
        /// <summary>Null when the list holds no object with the id.</summary>
        public DataObject GetDataObjectById(int id)
        {
            return Find(o => o.Id == id);
        }
    }
}
