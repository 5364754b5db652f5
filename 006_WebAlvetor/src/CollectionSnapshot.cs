/*
 * Keeps a non-null collection and copies its items into a new array on request.
 */
using System;
using System.Collections.Generic;

internal sealed class CollectionSnapshot<T0>
{
    private ICollection<T0> collection;

    public CollectionSnapshot(ICollection<T0> a)
    {
        if(a == null)
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42070695));

        collection = a;
    }

    public T0[] ToArray()
    {
        // Sized from Count at call time, so each call reflects the collection's current contents.
        T0[] array = new T0[collection.Count];
        collection.CopyTo(array, 0);
        return array;
    }
}
