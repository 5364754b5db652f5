// NameOrNumberTree's value reader, which its lookups call as GetValue(entry element) and which is declared nowhere:
// ported from the older copy's LeafGetVal (030_WebAlvetor ABCpdf11/Elements/NameOrNumberTree.cs): the value slot is
// built as TVal from the entry's atom or reference in its document (Element.Create with no factory); a value that
// cannot be built is reported to the entry's visitor as a type mismatch, then rejected (the older copy's message is
// not this copy's: the file's own bare ArgumentException is used).
using System;

namespace WebAlvetor.IG.Elements
{
    internal abstract partial class NameOrNumberTree<TKey, TVal>
    {
        protected TVal GetValue(Element Node)
        {
            TVal value = Element.Create<TVal>(null, Node.GetAtomOrReference(), Node.GetDocument(), null);
            if (value == null && Node != null && Node.GetVisitor() != null)
            {
                Node.GetVisitor().ReportTypeMismatch(typeof(TVal).Name, null, Node.GetAtomOrReference());
            }
            if (value == null)
            {
                throw new ArgumentException();
            }
            return value;
        }
    }
}
