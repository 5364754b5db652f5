using WebAlvetor.IG.Atoms;

namespace WebAlvetor.IG.Elements
{
    internal partial class Element
    {
        internal T GetElement<T>(string key, bool requireReference, Element.ElementFactory factory) where T : Element, new()
        {
            if (GetDictionary() == null)
            {
                if (GetVisitor() != null)
                {
                    GetVisitor().ReportTypeMismatch(typeof(DictAtom).Name, GetAtom() != null ? GetAtom().GetType().Name : ManifestStrings.ResolveString(-42045152), GetAtom());
                }
                return null;
            }
            Atom stored = GetDictionary()[key];
            if (stored == null)
            {
                return null;
            }
            // A direct value where a reference is required is only reported; the element is still built.
            if (requireReference && !(stored is ReferenceAtom2))
            {
                if (GetVisitor() != null)
                {
                    GetVisitor().EndBlock();
                }
            }
            // The key is the factory's state, so a factory can pick the wrapper by key.
            T element = Create<T>(factory, stored, GetDocument(), key);
            if (element == null && GetVisitor() != null)
            {
                GetVisitor().ReportTypeMismatch(typeof(T).Name, null, stored);
            }
            return element;
        }

        public virtual object Clone()
        {
            return CloneElement<Element>(this, GetOwnsAtom());
        }

        internal UriAction GetUriAction()
        {
            if (uriAction == null)
            {
                uriAction = GetElement<UriAction>(ManifestStrings.ResolveString(-42073780), true, null);
            }
            return uriAction;
        }

        // The dictionary reader beside GetArrayElement/GetAtomicArrayElement: it hands the dictionary the factory and flag.
        internal DictElement<T> GetDictElement<T>(string key, bool requireReference, Element.ElementFactory factory) where T : Element, new()
        {
            DictElement<T> dictionary = GetElement<DictElement<T>>(key, false, null);
            if (dictionary != null)
            {
                dictionary.SetStorageMode(factory);
                dictionary.SetSorted(requireReference);
            }
            return dictionary;
        }
        // Its setter: stores the dictionary with SetElement and hands it the same factory and flag.
        internal DictElement<T> SetDictElement<T>(string key, bool requireReference, Element.ElementFactory factory, DictElement<T> value) where T : Element, new()
        {
            SetElement<DictElement<T>>(key, false, null, value);
            if (value != null)
            {
                value.SetStorageMode(factory);
                value.SetSorted(requireReference);
            }
            return value;
        }
        // The array-item reader beside SetElementAt: the item at the index, built with the factory (the index as its state).
        internal T GetElementAt<T>(int index, bool requireReference, Element.ElementFactory factory) where T : Element, new()
        {
            if (GetArray() == null)
            {
                return null;
            }
            Atom item = GetArray()[index];
            if (item == null)
            {
                return null;
            }
            if (requireReference && !(item is ReferenceAtom2))
            {
                if (GetVisitor() != null)
                {
                    GetVisitor().BeginIndex(index);
                    GetVisitor().EndBlock();
                }
            }
            T element = Create<T>(factory, item, GetDocument(), index);
            if (element == null && GetVisitor() != null)
            {
                GetVisitor().BeginIndex(index);
                GetVisitor().ReportTypeMismatch(typeof(T).Name, null, item);
            }
            return element;
        }
        // The widget view of the element's own dictionary (a field's dictionary doubles as its widget annotation when merged).
        internal AttributedElement GetAttributedElement()
        {
            if (GetParent() != null)
            {
                return null;
            }
            if (GetDictionary() == null)
            {
                return null;
            }
            AttributedElement widget = Create<AttributedElement>(new Element.ElementFactory(global::ElementFactory.CreateNamedFieldElement), GetAtomOrReference(), GetDocument(), null);
            if (widget != null)
            {
                widget.SetParent(this);
            }
            return widget;
        }
    }
}
