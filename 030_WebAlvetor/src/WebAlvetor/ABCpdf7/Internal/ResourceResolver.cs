/*
 * Looks up typed, named resources and resolves them through the object soup that a subclass
 * provides. GetAtom finds the raw atom and its id. The public methods differ in what they return:
 * the resolved atom, that atom together with the id of the indirect object it refers to, the
 * indirect object, or an AtomOrObject wrapping whichever applies. Lookups by name return null when
 * GetAtom finds nothing, and overloads taking an atom skip the lookup.
 */
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;

namespace WebAlvetor.ABCpdf7.Internal
{
    internal abstract class ResourceResolver
    {
        protected abstract ObjectSoup ObjectSoup { get; }
        /// <summary>
        /// Finds the unresolved atom for a resource. Its out id is kept when the atom does not
        /// resolve to an indirect object.
        /// </summary>
        protected abstract Atom GetAtom(ResourceType type, string name, out int outId);
        public abstract IndirectObject IndependentObject { get; set; }


        public Atom ResolveAtom(ResourceType type, string name)
        {
            int id;
            Atom atom = GetAtom(type, name, out id);
            if (atom != null) { return ObjectSoup.Resolve(atom); }
            return null;
        }

        /// <summary>
        /// ResolveObject may replace atom in place, and the replacement is what gets returned.
        /// outId becomes the indirect object's ID when one is found and otherwise keeps GetAtom's
        /// id.
        /// </summary>
        public Atom ResolveAtom(ResourceType type, string name, out int outId)
        {
            Atom atom = GetAtom(type, name, out outId);
            if (atom == null) { return null; }

            RefAtom refAtom;
            IndirectObject obj = ObjectSoup.ResolveObject(ref atom, out refAtom);
            if (obj != null)
            {
                outId = obj.ID;
            }

            return atom;
        }

        public IndirectObject ResolveObject(ResourceType type, string name)
        {
            int id;
            Atom atom = GetAtom(type, name, out id);
            if (atom != null) { return ObjectSoup.ResolveObject(atom); }

            return null;
        }

        public AtomOrObject ResolveAtomOrObject(ResourceType type, string name)
        {
            int id;
            Atom atom = GetAtom(type, name, out id);
            if (atom != null) { return ResolveAtomOrObject(atom, id, name); }

            return null;
        }

        public Atom ResolveAtom(Atom atom)
        {
            return ObjectSoup.Resolve(atom);
        }

        /// <summary>
        /// Same resolution for an atom already in hand; outId is passed by ref, so it keeps the
        /// caller's value when nothing resolves to an indirect object.
        /// </summary>
        public Atom ResolveAtom(Atom atom, ref int outId)
        {
            RefAtom refAtom;
            IndirectObject obj = ObjectSoup.ResolveObject(ref atom, out refAtom);
            if (obj != null)
            {
                outId = obj.ID;
            }

            return atom;
        }

        public IndirectObject ResolveObject(Atom atom)
        {
            return ObjectSoup.ResolveObject(atom);
        }

        /// <summary>
        /// Wraps the indirect object when the atom resolves to one, otherwise the resolved atom
        /// with the given id and name. Returns null only when resolution leaves no atom.
        /// </summary>
        public AtomOrObject ResolveAtomOrObject(Atom atom, int id, string name)
        {
            RefAtom refAtom;
            IndirectObject obj = ObjectSoup.ResolveObject(ref atom, out refAtom);
            if (atom != null)
            {
                if (obj != null)
                {
                    return new AtomOrObject(obj);
                }

                return new AtomOrObject(atom, id, name);
            }

            return null;
        }

    }
} // Namespace.
