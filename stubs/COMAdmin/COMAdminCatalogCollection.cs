// Stand-in for the COM+ Admin type library: a catalog collection read from and saved to the catalog file.
using System;
using System.Collections;
using System.Collections.Generic;

namespace COMAdmin
{
    public class COMAdminCatalogCollection : ICatalogCollection
    {
        private readonly string mName;
        private readonly string mParentKey;
        private List<COMAdminCatalogObject> mItems = new List<COMAdminCatalogObject>();
        private readonly List<string> mRemovedKeys = new List<string>();

        internal COMAdminCatalogCollection(string name, string parentKey)
        {
            mName = name;
            mParentKey = parentKey ?? "";
        }

        public object this[int lIndex]
        {
            get { return mItems[lIndex]; }
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public void Remove(int lIndex)
        {
            mRemovedKeys.Add((string)mItems[lIndex].Key);
            mItems.RemoveAt(lIndex);
        }

        public object Add()
        {
            var item = new COMAdminCatalogObject(Guid.NewGuid().ToString("B"));
            mItems.Add(item);
            return item;
        }

        public void Populate()
        {
            mItems = CatalogStore.Load(mName, mParentKey);
            mRemovedKeys.Clear();
        }

        public int SaveChanges()
        {
            int changes = CatalogStore.Save(mName, mParentKey, mItems, mRemovedKeys);
            mRemovedKeys.Clear();
            return changes;
        }

        public object GetCollection(string bstrCollName, object varObjectKey)
        {
            return new COMAdminCatalogCollection(bstrCollName, Convert.ToString(varObjectKey));
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
