/*
 * Holds Atom values in an own list plus linked child sets, and presents them all as one
 * ICollection<Atom>. Reads (Count, Contains, CopyTo and enumeration) go through ListWalker.
 * ListWalker runs EnumerateLists over this set and, depth first, over every reachable child,
 * yielding each distinct list once. The found and skip lists it passes along are shared by the
 * whole walk. Add and Remove change only the own list, while AddChild and Clear change the child
 * links. Non-null atoms are matched with Atom.AreEqual and null with default equality.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class
    AtomSet
   :
    ICollection<Atom>
{
    /// <summary>
    /// Atoms added directly to this set. The list is created on the first Add and dropped by Clear,
    /// so null means the set has no own atoms.
    /// </summary>
    List<Atom>
        ownAtoms;

    /// <summary>
    /// Linked sets whose atoms are read through this one. AddChild fills it and rejects this set
    /// itself and repeats.
    /// </summary>
    List<AtomSet>
        children;

    public
        AtomSet()
    {
    }

    /// <summary>
    /// Yields this set's own list unless it is already in found, where lists are compared by
    /// reference. It then recurses into each child that is not yet in skip. Both lists are shared
    /// across the entire walk, so a list reachable by two paths is yielded once. A child set is
    /// also entered at most once, which ends cycles among children.
    /// </summary>
    IEnumerator<List<Atom>> EnumerateLists(
        List<List<Atom>>
            found,
        List<AtomSet>
            skip)
    {
        if (ownAtoms != null)
        {
            if (found.Contains(ownAtoms) == false)
            {
                found.Add(ownAtoms);
                yield return ownAtoms;
            }
        }

        if (children != null)
        {
            Int32
                count;
            Int32
                index;
            count = children.Count;
            for (index = 0;
                    index < count;
                    index++)
            {
                AtomSet
                    element;
                element = children[index];
                if (skip.Contains(element) == true)
                {
                    // avoid recursive loops
                    continue;
                }
                // The child is marked before recursing, so an inner pass that leads back to it
                // skips it.
                skip.Add(element);
                var e
                    = new ListWalker(element, found, skip).Enumerate();

                // Disposing the nested enumerator in finally lets its own finally blocks run when
                // the outer caller stops early, as Contains does on a hit.
                try
                {
                    while (e.MoveNext() == true)
                    {
                        List<Atom>
                            content;
                        content = e.Current;
                        yield return content;
                    }
                }
                finally
                {
                    if (e != null)
                    {
                        e.Dispose();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each call starts with an empty found list, so lists seen by an earlier walk are yielded
    /// again.
    /// </summary>
    ListWalker GetWalker()
    {
        return new ListWalker(
            this,
            found: new List<List<Atom>>(),
            skip: null);
    }

    /// <summary>
    /// Builds the value-equality test used for non-null targets. Callers handle null targets
    /// separately through List.Contains or Array.IndexOf.
    /// </summary>
    static System.Predicate<Atom> MatchAtom(Atom target)
    {
        return
            (item)
         =>
            {
                return
                    Atom.AreEqual(item, target);
            };
    }

    bool
        ICollection<Atom>.IsReadOnly
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Sum of the sizes of the distinct lists, so equal atoms that sit in two different lists are
    /// counted once per list. Example: own [a, b] and a child [b, c] give 4.
    /// </summary>
    public
        Int32
        Count
    {
        get
        {
            Int32
                total;
            total = 0;
            var e
                = GetWalker().Enumerate();
            try
            {
                while (e.MoveNext() == true)
                {
                    List<Atom>
                        atoms;
                    atoms = e.Current;
                    total += atoms.Count;
                }
            }
            finally
            {
                if (e != null)
                {
                    e.Dispose();
                }
            }
            return total;
        }
    }

    /// <summary>
    /// Drops only this set's references; the child sets keep their own atoms.
    /// </summary>
    public
        void
        Clear()
    {
        ownAtoms = null;
        children = null;
    }

    /// <summary>
    /// Searches the own atoms before the child lists and stops at the first list that holds a
    /// match.
    /// </summary>
    public
        Boolean
        Contains(Atom atm)
    {
        System.Predicate<Atom>
            contains;
        contains = ((atm != null)
                    ? MatchAtom(atm)
                    : null);
        var e
            = GetWalker().Enumerate();
        try
        {
            while (e.MoveNext() == true)
            {
                List<Atom>
                    content;
                content = e.Current;
                if ((contains == null)
                        ? content.Contains(atm)
                        : content.Exists(contains))
                {
                    return true;
                }
            }
        }
        finally
        {
            if (e != null)
            {
                e.Dispose();
            }
        }
        return
            false;
    }

    /// <summary>
    /// The first Add creates the list and stores the atom without a check. Later calls skip an atom
    /// already in the own list, so duplicates are checked against own atoms only, not against child
    /// lists.
    /// </summary>
    public
        void
        Add(Atom atm)
    {
        if (ownAtoms == null)
        {
            ownAtoms = new List<Atom>();
            ownAtoms.Add(atm);
        }
        else
        {
            var exists
                = ((atm != null)
                   ? MatchAtom(atm)
                   : null);
            if (atm == null
                    ? !ownAtoms.Contains(atm)
                    : !ownAtoms.Exists(exists))
            {
                ownAtoms.Add(atm);
            }
        }
    }

    /// <summary>
    /// Removes the first match from the own list only, so atoms that come from child sets stay. The
    /// result is false when the own list is null.
    /// </summary>
    public
        Boolean
        Remove(Atom atm)
    {
        Boolean
            removed;
        removed = false;
        if (ownAtoms != null)
        {
            var exists
                = ((atm != null)
                   ? MatchAtom(atm)
                   : null);
            if (atm == null)
            {
                removed = ownAtoms.Remove(atm);
            }
            else
            {
                Int32
                    index;
                index = ownAtoms.FindIndex(exists);
                if (index >= 0)
                {
                    ownAtoms.RemoveAt(index);
                    removed = true;
                }
            }
        }
        return
            removed;
    }

    /// <summary>
    /// Copies the own atoms whole. It then appends each atom from later lists that does not equal
    /// one already in the copied target range, growing that range as it goes.
    /// </summary>
    public
        void
        CopyTo(Atom[] target, Int32 startIndex)
    {
        if (target == null)
        {
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42206494));
        }

        // This up-front check covers only the own list's size; space for child atoms is checked
        // per item in the loop below.
        if (((startIndex) < (0))
                || ((ownAtoms != null)
                    && (((target.Length) - (startIndex)) < (ownAtoms.Count))))
        {
            throw
                new ArgumentOutOfRangeException(
                    ManifestStrings.ResolveString(-42206471),
                    startIndex,
                    ManifestStrings.ResolveString(-42046519)
                    );
        }
        Int32
            added;
        added = 0;
        var ids
            = GetWalker().Enumerate();
        List<Atom>
            atoms;
        Int32
            index;
        Atom
            candidate = null;
        // The lambda reads candidate through its closure, so each assignment in the loop changes
        // what it compares against.
        System.Predicate<Atom>
            contained = (item) => Atom.AreEqual(item, candidate);
        try
        {
            while (ids.MoveNext() == true)
            {
                atoms = ids.Current;
                // The first list yielded is copied without a duplicate check, and added stays 0 if
                // that list is empty, so the next list is also copied whole. Example: own [a, b],
                // child [b, c], startIndex 1, length 4. Atoms a and b go to slots 1 and 2, b is
                // then found in the range, and c goes to slot 3.
                if (added <= 0)
                {
                    atoms.CopyTo(target, startIndex);
                    added = atoms.Count;
                    continue;
                }

                for (index = 0;
                        index < atoms.Count;
                        index++)
                {
                    candidate = atoms[index];
                    // see if we already added the items
                    if ((candidate == null)
                            ? (Array.IndexOf(target, candidate, startIndex, added) < 0)
                            : (Array.FindIndex(target, startIndex, added,
                                               contained
                                             ) < 0))
                    {
                        // Throws when the next free slot would lie past the end of target.
                        if (target.Length <= startIndex + added)
                        {
                            throw
                                new ArgumentOutOfRangeException(
                                    ManifestStrings.ResolveString(-42206476),
                                    startIndex,
                                    ManifestStrings.ResolveString(-42046519)
                                    );
                        }
                        target[startIndex + added] = candidate;
                        added++;
                    }
                }
            }
        }
        finally
        {
            if (ids != null)
            {
                ids.Dispose();
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Each call returns a new enumerator with a walk of its own.
    /// </summary>
    public IEnumerator<Atom> GetEnumerator()
    {
        return new AtomEnumerator(this);
    }

    public void AddChild(AtomSet element)
    {
        // avoid adding ourself to the chain - it would cause a recursive loop
        if (element == this)
        {
            return;
        }

        if (children == null)
        {
            children = new List<AtomSet>();
            children.Add(element);
        }
        else if (children.Contains(element) == false)
        {
            children.Add(element);
        }
    }

    /// <summary>
    /// Walks atoms lazily. The list passed to ListWalker as found is lists itself, so every list
    /// the walk yields is appended there. MoveNext pulls the next list only when the cached ones
    /// are used up.
    /// </summary>
    sealed class
        AtomEnumerator
       :
        IEnumerator<Atom>
    {
        List<List<Atom>>
            lists;

        IEnumerator<List<Atom>>
            source;

        Int32
            listIndex;

        Int32
            itemIndex;

        public
            AtomEnumerator(AtomSet set)
        {
            lists = new List<List<Atom>>();
            source = new ListWalker(set, lists, null).Enumerate();
            // -1 marks the position before the first item, so Current is valid only after MoveNext
            // returns true.
            listIndex = -1;
        }

        object
            IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public
            Atom
            Current
        {
            get
            {
                return lists[listIndex][itemIndex];
            }
        }

        void IDisposable.Dispose()
        {
        }

        /// <summary>
        /// Returns to the start of the cached lists without restarting the walk. A second pass
        /// therefore replays those lists and then resumes pulling new ones.
        /// </summary>
        public void Reset()
        {
            listIndex = -1;
            itemIndex = 0;
        }

        /// <summary>
        /// Steps within the current list and, on running past its end, moves to the next list,
        /// skipping empty ones. Once the walk is exhausted, listIndex equals lists.Count, so later
        /// calls return false at the first check. Example: for lists [x], [] and [y] it yields x,
        /// skips the empty list, yields y and then returns false.
        /// </summary>
        public Boolean MoveNext()
        {
            if (listIndex >= 0)
            {
                if (listIndex >= lists.Count)
                {
                    return false;
                }

                itemIndex++;
                if (itemIndex < lists[listIndex].Count)
                {
                    return true;
                }

                itemIndex = 0;
            }

            do
            {
                listIndex++;
                // A new list is pulled from the walk only when listIndex has reached the end of
                // the cached ones.
                if ((listIndex >= lists.Count) && (source.MoveNext() == false))
                {
                    return false;
                }
            }
            while (itemIndex >= lists[listIndex].Count);

            return true;
        }
    }

    /// <summary>
    /// Carries the arguments for one EnumerateLists call. A null skip becomes a fresh list, so a
    /// top-level walk starts with no sets marked.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    struct
        ListWalker
    {
        AtomSet
            set;

        List<List<Atom>>
            found;

        List<AtomSet>
            skip;

        public
            ListWalker(AtomSet set, List<List<Atom>> found, List<AtomSet> skip)
        {
            this.set = set;
            this.found = found;
            this.skip = skip ?? new List<AtomSet>();
        }

        public IEnumerator<List<Atom>> Enumerate()
        {
            return set.EnumerateLists(found, skip);
        }
    }
}
