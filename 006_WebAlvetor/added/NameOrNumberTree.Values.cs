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
