/*
 * Collects resource atoms as a set that can be linked to other such sets. Each instance owns a
 * list of atoms, deduplicated on Add by PdfValidator.AtomsEqual, and a list of linked
 * ResourcesList instances. Reads walk the own list and then the linked instances recursively,
 * depth first; the walk shares lists of already seen lists and instances, so shared links and
 * cycles are visited once. Add and Remove change only the own list, while Contains, Count, CopyTo
 * and enumeration see the whole linked graph.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8.Atoms;

#endregion

namespace WebAlvetor.ABCpdf8.Internal.PdfA
{
    internal sealed class ResourcesList : ICollection<Atom>
    {
        #region Support Functions

        /// <summary>
        /// Yields the own list, then the lists of each linked instance through a nested
        /// ListEnumerable. foundList and foundResourcesList are shared by the whole walk, so a list
        /// is yielded only the first time it is met and a linked instance is entered only once. A
        /// link back to the starting instance re-enters it once but yields nothing new.
        /// </summary>
        private IEnumerator<List<Atom>> GetListEnumerator(List<List<Atom>> foundList, List<ResourcesList> foundResourcesList)
        {
            if (_list != null && !foundList.Contains(_list))
            {
                // Recording the list before yielding lets Enumerator read it from the shared
                // foundList as soon as the walk's MoveNext returns.
                foundList.Add(_list);
                yield return _list;
            }

            int count = _indirectList == null ? 0 : _indirectList.Count;
            for (int i = 0; i < count; i++)
            {
                ResourcesList list = _indirectList[i];
                if (!foundResourcesList.Contains(list))
                {
                    foundResourcesList.Add(list);
                    using (IEnumerator<List<Atom>> enumerator = new ListEnumerable(list, foundList, foundResourcesList).GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            List<Atom> l = enumerator.Current;
                            yield return l;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bundles the start instance with the shared found lists so that foreach can drive
        /// GetListEnumerator; a null instance list is replaced by a new one.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ListEnumerable
        {
            private ResourcesList _list;
            private List<List<Atom>> _foundList;
            private List<ResourcesList> _foundResourcesList;
            public ListEnumerable(ResourcesList list, List<List<Atom>> foundList, List<ResourcesList> foundResourcesList)
            {
                _list = list;
                _foundList = foundList;
                _foundResourcesList = foundResourcesList ?? new List<ResourcesList>();
            }
            public IEnumerator<List<Atom>> GetEnumerator()
            {
                return _list.GetListEnumerator(_foundList, _foundResourcesList);
            }
        }

        /// <summary>
        /// Flattens the walked lists into single atoms. _i indexes the found lists and _j the atom
        /// within the current list; a further list is pulled from the walk only when _i runs past
        /// those already found.
        /// </summary>
        private sealed class Enumerator : IEnumerator<Atom>
        {
            private List<List<Atom>> _foundList;
            private IEnumerator<List<Atom>> _enumerator;
            private int _i;
            private int _j;

            public Enumerator(ResourcesList list)
            {
                _foundList = new List<List<Atom>>();
                _enumerator = new ListEnumerable(list, _foundList, null).GetEnumerator();
                _i = -1;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public Atom Current
            {
                get { return _foundList[_i][_j]; }
            }

            void IDisposable.Dispose() { }

            public void Reset()
            {
                _i = -1;
                _j = 0;
            }

            /// <summary>
            /// Moves within the current list first. When that list is exhausted, it advances to the
            /// next found list, pulling one more from the walk if needed and skipping empty ones.
            /// Example: lists [A], [] and [B] give A and then B; after B the walk ends and false is
            /// returned, and _i then stays past the end.
            /// </summary>
            public bool MoveNext()
            {
                if (_i >= 0)
                {
                    if (_i >= _foundList.Count)
                    {
                        return false;
                    }
                    if (++_j < _foundList[_i].Count)
                    {
                        return true;
                    }
                    _j = 0;
                }

                // We may not return any empty lists, just in case we have an extra empty
                // list at the end of our overall enumeration, thus the loop.
                do
                {
                    if (++_i >= _foundList.Count)
                    {
                        if (_enumerator.MoveNext())
                        {
                            continue;
                        }
                        return false;
                    }
                }
                while (_j >= _foundList[_i].Count);

                return true;
            }
        }

        #endregion

        private List<Atom> _list;
        private List<ResourcesList> _indirectList;

        /// <summary>
        /// Links another instance whose atoms then count as part of this one. Linking an instance
        /// to itself is ignored, and a repeated link is kept once, compared by reference.
        /// </summary>
        public void AddResources(ResourcesList list)
        {
            if ((object)list == (object)this)
            {
                return;
            }

            if (_indirectList == null)
            {
                _indirectList = new List<ResourcesList>();
                _indirectList.Add(list);
            }
            else if (!_indirectList.Contains(list))
            {
                _indirectList.Add(list);
            }
        }

        #region ICollection<Atom> Members

        bool ICollection<Atom>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Sums the sizes of all reached lists without deduplicating across them. An atom equal to
        /// one in a linked list is therefore counted twice, though CopyTo writes it once.
        /// </summary>
        public int Count
        {
            get
            {
                int rv = 0;
                ListEnumerable enumerable = GetList();
                foreach (List<Atom> list in enumerable)
                {
                    rv += list.Count;
                }
                return rv;
            }
        }

        /// <summary>
        /// Drops the own atoms and all links; the linked instances themselves are left unchanged.
        /// </summary>
        public void Clear()
        {
            _list = null;
            _indirectList = null;
        }

        /// <summary>
        /// A null item is searched for with List.Contains and any other atom by AtomsEqual, in
        /// every reached list.
        /// </summary>
        public bool Contains(Atom item)
        {
            Predicate<Atom> match = item == null ? null : GetMatch(item);
            ListEnumerable enumerable = GetList();
            using (IEnumerator<List<Atom>> enumerator = enumerable.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    List<Atom> list = enumerator.Current;
                    if (match == null ? list.Contains(item) : list.Exists(match))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Deduplicates against the own list only, so an atom equal to one already held by a linked
        /// instance is still added.
        /// </summary>
        public void Add(Atom item)
        {
            if (_list == null)
            {
                _list = new List<Atom>();
                _list.Add(item);
            }
            else if (item == null ? !_list.Contains(item) : !_list.Exists(GetMatch(item)))
            {
                _list.Add(item);
            }
        }

        /// <summary>
        /// Removes the first equal atom from the own list only; atoms reached through links stay.
        /// </summary>
        public bool Remove(Atom item)
        {
            if (_list != null)
            {
                if (item == null)
                {
                    return _list.Remove(item);
                }
                int index = _list.FindIndex(GetMatch(item));
                if (index >= 0)
                {
                    _list.RemoveAt(index);
                    return true;
                }
            }
            return false;
        }

        private ListEnumerable GetList()
        {
            return new ListEnumerable(this, new List<List<Atom>>(), null);
        }

        private static Predicate<Atom> GetMatch(Atom item)
        {
            return delegate(Atom v)
            {
                return PdfValidator.AtomsEqual(v, item);
            };
        }

        /// <summary>
        /// The up-front range check covers only the own list, and later writes are checked one by
        /// one. The first non-empty list is copied as is; atoms from later lists are appended only
        /// if no equal atom is already in the written range. Example: own [A, B] linked to [B2, C],
        /// where B2 equals B, writes A, B, C starting at index.
        /// </summary>
        public void CopyTo(Atom[] array, int index)
        {
            if (array == null) { throw new ArgumentNullException("array"); }
            if (index < 0 || (_list != null && array.Length - index < _list.Count)) { throw new ArgumentOutOfRangeException("index", index, "Index was out of range."); }

            int count = 0;
            ListEnumerable enumerable = GetList();
            foreach (List<Atom> list in enumerable)
            {
                if (count <= 0)
                {
                    list.CopyTo(array, index);
                    count = list.Count;
                }
                else
                {
                    Atom test = null;
                    Predicate<Atom> match = delegate(Atom v)
                    {
                        return PdfValidator.AtomsEqual(v, test);
                    };
                    for (int i = 0; i < list.Count; i++)
                    {
                        test = list[i];
                        // The search covers array[index .. index+count), which holds the atoms
                        // this call has written so far.
                        if (test == null ? Array.IndexOf<Atom>(array, test, index, count) < 0 : Array.FindIndex<Atom>(array, index, count, match) < 0)
                        {
                            if (array.Length <= index + count) { throw new ArgumentOutOfRangeException("index", index, "Index was out of range."); }
                            array[index + count] = test;
                            count++;
                        }
                    }
                }
            }
        }

        #endregion

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IEnumerable<Atom> Members

        public IEnumerator<Atom> GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion
    }
}
