using System;
using System.Collections;

namespace ImageStoreNET.Developer.Core
{
    public class IVFileDataCollection : CollectionBase
    {
        public IVFileData this[int i]
        {
            get { return List[i] as IVFileData; }
        }

        public int Add(IVFileData fileData)
        {
            return List.Add(fileData);
        }

        public void RemoveRange(int index, int count)
        {
            InnerList.RemoveRange(index, count);
        }

        public void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }

        protected override void OnValidate(object value)
        {
            if (!(value is IVFileData))
                throw new ArgumentException("value must be of type IVFileData.");
        }
    }
}
