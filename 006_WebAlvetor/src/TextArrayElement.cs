/*
 * Defines several element types backed by dictionary, array or name atoms. The dictionary-backed
 * ones share a pattern: constructors bind an atom (throwing ArgumentException when Initialize
 * rejects it) or attach to another element's document, Initialize checks the atom's kind, and
 * GetKeyKind lets the base classify a key before its own checks. Their Accept opens the element,
 * visits base content, sets itself as visitor while each key is begun and its value visited in a
 * fixed order, then in a finally block detaches and closes the element, reporting exceptions to
 * the visitor instead of throwing. ResetElements clears the cached child fields after the base
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class TextArrayElement : Element
{
    /// <summary>
    /// Cached array elements; each carries this element's visitor only while Accept reads its
    /// items.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> TextItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<bool> BoolItems;


    public TextArrayElement()
    {
    }
    public TextArrayElement(Atom a, IndirectObject b)
        : this()
    {
        if(!Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));

    }

    public TextArrayElement(IndirectObject a)
        : this()
    {
        if(!Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));

    }

    /// <summary>
    /// Only the source's document is taken; DeepClone sets atom ownership, ShallowClone clears it,
    /// and any other mode keeps the default.
    /// </summary>
    public TextArrayElement(Element a, CreateMode b = default)
        : this()
    {
        if(b == CreateMode.DeepClone)
            SetOwnsAtom(true);

        if(b == CreateMode.ShallowClone)
            SetOwnsAtom(false);

        AttachDocument(a.GetDocument());

    }

    /// <summary>
    /// Succeeds only when the base accepts the atom and the bound atom is a dictionary.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) 
            && GetAtom() is DictAtom; 
    }

    /// <summary>
    /// Adds one key, the text-items key, to whatever the base collected.
    /// </summary>
    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);

        a.AddRange(
            new string[1]
            {
                ManifestStrings.ResolveString(-42045496),
            });

    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);

        if(b != ElementFlags.None)
            return b;

        // Three keys (name, text items, bool items) map to Simple; any key the base left
        // unclassified and that matches none of them is None.
        if(!(a == ManifestStrings.ResolveString(-42045466)) && 
           !(a == ManifestStrings.ResolveString(-42045496)) && 
           !(a == ManifestStrings.ResolveString(-42067397)))
            return ElementFlags.None; 

        return ElementFlags.Simple; 
    }


    public override void Accept(ContentVisitor a)
    {
        try
        {
            // Returning here still runs the finally block, so EndElement follows even a declined
            // BeginElement.
            if(!a.BeginElement(this))
                return;

            base.Accept(a);

            SetVisitor(a); 

            a.BeginKey(ManifestStrings.ResolveString(-42045466)); 

            // The name reaches the visitor as an operator only when it is non-null and differs
            // from the one resolved string it is compared against.
            string text = GetName23();
            
            if(text != ManifestStrings.ResolveString(-42067405) && text != null)
                a.ProcessOperator(text);


            a.BeginKey(ManifestStrings.ResolveString(-42045496)); 

            IList<string> list = GetTextItems();

            // A missing text list opens an empty block under its key; a missing bool list emits
            // nothing after its key.
            if(list == null)
                a.BeginBlock(); 

            if(list != null)
            {
                int count = list.Count;

                try
                {
                    // Each item is read while the array element carries this element's visitor;
                    // the values are discarded, so whatever the reads contribute comes from the
                    // indexer while that visitor is attached.
                    TextItems.SetVisitor(GetVisitor());

                    for(int i = 0; i < count; i++)
                        _ = list[i];
                }
                finally
                {
                    // Detached in finally, so a failing read doesn't leave the array element
                    // holding the visitor.
                    TextItems.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42067397)); 

            IList<bool> list2 = GetBoolItems();

            if(list2 != null)
            {
                int count2 = list2.Count;

                try
                {
                    BoolItems.SetVisitor(GetVisitor());

                    for(int j = 0; j < count2; j++)
                        _ = list2[j];
                }
                finally
                {
                    BoolItems.SetVisitor(null);
                }
            }

        }
        catch(Exception ex)
        {
            a.ReportError(this, ex); 
        }
        finally
        {
            SetVisitor(null); 
            a.EndElement(this); 
        }
    }

    /// <summary>
    /// Reads the same key under which Accept emits the name and SetName writes it.
    /// </summary>
    public string GetName23()
    {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetName(string value)
    {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);

    }

    public override void ResetElements()
    {
        base.ResetElements();

        // Both cached arrays are dropped after the base reset.
        TextItems = null;
        BoolItems = null;

    }
}

internal sealed partial class ContainerElement8 : Element
{
    /// <summary>
    /// One cached child per key that Accept visits; ResetElements clears all eight.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<ConfigElement> ShapeChildren;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<ColorSpaceElement2> TextChildren;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<CaptionElement2> ImageChildren;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<DoubleArrayElement> FilterChildren;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<FormField2> ColorChildren;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<CaptionElement3> TableChildren;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<string> NameItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected DictElement<Element> ElementChildren;


    public ContainerElement8()
    {
    }
    public ContainerElement8(Atom a, IndirectObject b)
        : this()
    {
        if(!Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));

    }

    public ContainerElement8(IndirectObject a)
        : this()
    {
        if(!Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));

    }

    public ContainerElement8(Element a, CreateMode b = default)
        : this()
    {
        if(b == CreateMode.DeepClone)
            SetOwnsAtom(true);

        if(b == CreateMode.ShallowClone)
            SetOwnsAtom(false);

        AttachDocument(a.GetDocument());

    }

    /// <summary>
    /// Succeeds only when the base accepts the atom and the bound atom is a dictionary.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) 
            && GetAtom() is DictAtom; 
    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);

        if(b != ElementFlags.None)
            return b;

        // Of the eight keys, the generic element dictionary is Dictionary and the
        // DoubleArrayElement dictionary is Indirect.
        if(a == ManifestStrings.ResolveString(-42030458)) 
            return ElementFlags.Dictionary; 

        if(a == ManifestStrings.ResolveString(-42064112)) 
            return ElementFlags.Indirect; 

        // Five keys are plain Simple.
        if(a == ManifestStrings.ResolveString(-42065587)) 
            return ElementFlags.Simple; 

        if(a == ManifestStrings.ResolveString(-42021927)) 
            return ElementFlags.Simple; 

        if(a == ManifestStrings.ResolveString(-42067327)) 
            return ElementFlags.Simple; 

        if(a == ManifestStrings.ResolveString(-42064151)) 
            return ElementFlags.Simple; 

        if(a == ManifestStrings.ResolveString(-42072043)) 
            return ElementFlags.Simple; 

        // The name list is an array of simple values.
        if(a == ManifestStrings.ResolveString(-42064256)) 
            return ElementFlags.Array | 
                ElementFlags.Simple; 

        return ElementFlags.None; 
    }


    public override void Accept(ContentVisitor a)
    {
        try
        {
            if(!a.BeginElement(this))
                return;

            base.Accept(a);

            // Set after base.Accept, so the base content is visited before this element becomes
            // the visitor.
            SetVisitor(a); 

            a.BeginKey(ManifestStrings.ResolveString(-42021927)); 

            DictElement<ConfigElement> dictElement = GetShapeChildren();

            // Each dictionary is walked through its own enumerator, disposed by the using block;
            // null values are skipped, and a missing dictionary emits nothing beyond its key.
            if(dictElement != null)
                using(DictElement<ConfigElement>.DictionaryEnumerator enumerator = dictElement.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,ConfigElement> keyValuePair = enumerator.Current; 

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }


            a.BeginKey(ManifestStrings.ResolveString(-42065587)); 

            DictElement<ColorSpaceElement2> dictElement2 = GetTextChildren();

            if(dictElement2 != null)
                using(DictElement<ColorSpaceElement2>.DictionaryEnumerator enumerator = dictElement2.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,ColorSpaceElement2> keyValuePair = enumerator.Current; 

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }
                    

            a.BeginKey(ManifestStrings.ResolveString(-42067327)); 

            DictElement<CaptionElement2> dictElement3 = GetImageChildren();

            if(dictElement3 != null)
                using(DictElement<CaptionElement2>.DictionaryEnumerator enumerator = dictElement3.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,CaptionElement2> keyValuePair = enumerator.Current; 

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }
                    

            a.BeginKey(ManifestStrings.ResolveString(-42064112)); 

            DictElement<DoubleArrayElement> dictElement4 = GetFilterChildren();

            if(dictElement4 != null)
                using(DictElement<DoubleArrayElement>.DictionaryEnumerator enumerator = dictElement4.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,DoubleArrayElement> keyValuePair = enumerator.Current; 

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }
                    

            a.BeginKey(ManifestStrings.ResolveString(-42064151)); 

            // The FormField2 and CaptionElement3 dictionaries come from GetXObjects and GetFonts,
            // visited under the fifth and sixth keys.
            DictElement<FormField2> dictElement5 = GetXObjects();

            if(dictElement5 != null)
                using(DictElement<FormField2>.DictionaryEnumerator enumerator = dictElement5.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,FormField2> keyValuePair = enumerator.Current; 

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }
                    

            a.BeginKey(ManifestStrings.ResolveString(-42072043)); 

            DictElement<CaptionElement3> dictElement6 = GetFonts();

            if(dictElement6 != null)
                using(DictElement<CaptionElement3>.DictionaryEnumerator enumerator = dictElement6.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,CaptionElement3> keyValuePair = enumerator.Current;

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }


            a.BeginKey(ManifestStrings.ResolveString(-42064256)); 

            IList<string> list = GetNameItems();

            if(list != null)
            {
                int count = list.Count;

                try
                {
                    // As in TextArrayElement, names are read one by one with the visitor attached
                    // to the array element, and detached again in finally.
                    NameItems.SetVisitor(GetVisitor());

                    for(int i = 0; i < count; i++)
                        _ = list[i];
                }
                finally
                {
                    NameItems.SetVisitor(null);
                }
            }

            a.BeginKey(ManifestStrings.ResolveString(-42030458)); 

            // The generic element dictionary is visited last, after every typed dictionary and the
            // name list.
            DictElement<Element> dictElement7 = GetElementChildren();

            if(dictElement7 != null)
                using(DictElement<Element>.DictionaryEnumerator enumerator = dictElement7.GetDictEnumerator())
                    while(enumerator.MoveNext())
                    {
                        KeyValuePair<string,Element> keyValuePair = enumerator.Current; 

                        if(keyValuePair.Value != null)
                            keyValuePair.Value.Accept(a);

                    }
                    

        }
        catch(Exception ex)
        {
            a.ReportError(this, ex); 
        }
        finally
        {
            SetVisitor(null); 
            a.EndElement(this); 
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();

        ShapeChildren = null;
        TextChildren = null;
        ImageChildren = null;
        FilterChildren = null;
        ColorChildren = null;
        TableChildren = null;
        NameItems = null;
        ElementChildren = null;

    }

    private static class CachedDefaults
    {
        public static Element.ElementFactory ShapeDefault; 
        public static Element.ElementFactory TextDefault; 
        public static Element.ElementFactory ImageDefault; 

    }

}

/// <summary>
/// Element whose atom lives in a stream object; it owns that atom from construction, unless the
/// copy constructor's mode clears ownership.
/// </summary>
internal sealed class ValueElement2 : SampleElement
{
    public ValueElement2()
    {
        SetOwnsAtom(true); 
    }
    public ValueElement2(Atom a, IndirectObject b)
        : this()
    {
        if(!Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));

    }

    public ValueElement2(IndirectObject a)
        : this()
    {
        if(!Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));

    }

    public ValueElement2(Element a, CreateMode b = default)
        : this()
    {
        if(b == CreateMode.DeepClone)
            SetOwnsAtom(true);

        if(b == CreateMode.ShallowClone)
            SetOwnsAtom(false);

        AttachDocument(a.GetDocument());

    }

    /// <summary>
    /// Rather than attaching to the given document directly, binds to a new StreamObject created
    /// over that document's ObjectSoup.
    /// </summary>
    protected override void AttachDocument(IndirectObject a)
    {
        Initialize(new StreamObject(a.ObjectSoup));

    }

    /// <summary>
    /// Valid only when the owning document is a StreamObject, the kind AttachDocument creates.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) 
            && GetOwningDocument() is StreamObject; 
    }

    internal override void CollectKeys(List<string> a)
    {
        base.CollectKeys(a);

        // Adds this element's single count key to the base's key list.
        a.AddRange(
            new[]
            {
                ManifestStrings.ResolveString(-42020939),
            });

    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);

        if(b != ElementFlags.None)
            return b;

        // A key unknown to the base goes next to the inner element, and only after that is checked
        // against this element's count key.
        TypedArrayElement b2 = GetInnerElement();

        if(b2 != null)
        {
            b = b2.GetKeyKind(a);

            if(b != ElementFlags.None)
                return b;

        }

        if(a == ManifestStrings.ResolveString(-42020939)) 
            return ElementFlags.Simple; 

        return ElementFlags.None; 
    }


    public override void Accept(ContentVisitor a)
    {
        try
        {
            if(!a.BeginElement(this))
                return;

            base.Accept(a);

            SetVisitor(a);

            // The inner element is visited before the count key; without one, an empty block is
            // opened in its place.
            TypedArrayElement b = GetInnerElement();
            if(b != null)
                b.Accept(a);

            if(b == null)
                a.BeginBlock();

            a.BeginKey(ManifestStrings.ResolveString(-42020939));

            int? num = GetCount();

            // A missing count opens an empty block, a count of 4 emits nothing, and any other
            // value is emitted as its text: a count of 3 is passed on as "3".
            if(!num.HasValue)
                a.BeginBlock();

            if(num.HasValue && num != 4)
                a.ProcessOperator(num.ToString());

        }
        catch(Exception ex)
        {
            a.ReportError(this, ex); 
        }
        finally
        {
            SetVisitor(null); 
            a.EndElement(this); 
        }
    }

    /// <summary>
    /// Both Accept and GetKeyKind rely on this being the element GetBindingElement returns.
    /// </summary>
    public TypedArrayElement GetInnerElement()
    {
        return GetBindingElement();
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }

}

/// <summary>
/// Colour-space variant that accepts only array or name atoms, unlike the dictionary-backed
/// elements in this file.
/// </summary>
internal sealed class ReferenceElement2 : ColorSpaceElement2
{
    public ReferenceElement2()
    {
    }
    public ReferenceElement2(Atom a, IndirectObject b)
        : this()
    {
        if(!Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));

    }

    public ReferenceElement2(IndirectObject a)
        : this()
    {
        if(!Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));

    }

    public ReferenceElement2(Element a, CreateMode b = default)
        : this()
    {
        if(b == CreateMode.DeepClone)
            SetOwnsAtom(true);

        if(b == CreateMode.ShallowClone)
            SetOwnsAtom(false);

        AttachDocument(a.GetDocument());

    }

    public override bool Initialize(Atom a, IndirectObject b)
    {
        // Either atom kind passes as long as the base also accepts it; dictionaries and any other
        // kind are rejected.
        return base.Initialize(a, b) 
            && (GetAtom() is ArrayAtom 
                || GetAtom() is NameAtom); 
    }
}

internal sealed partial class SlotElement : Element
{
    /// <summary>
    /// Five reference slots, visited under their own keys in the order they are declared.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceNode2 FirstSlot;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceNode2 SecondSlot;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceNode2 ThirdSlot;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceNode2 FourthSlot;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ReferenceNode2 FifthSlot;


    public SlotElement()
    {
    }
    public SlotElement(Atom a, IndirectObject b)
        : this()
    {
        if(!Initialize(a, b))
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));

    }

    public SlotElement(IndirectObject a)
        : this()
    {
        if(!Initialize(a))
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));

    }

    public SlotElement(Element a, CreateMode b = default)
        : this()
    {
        if(b == CreateMode.DeepClone)
            SetOwnsAtom(true);

        if(b == CreateMode.ShallowClone)
            SetOwnsAtom(false);

        AttachDocument(a.GetDocument());

    }

    /// <summary>
    /// Succeeds only when the base accepts the atom and the bound atom is a dictionary.
    /// </summary>
    public override bool Initialize(Atom a, IndirectObject b)
    {
        return base.Initialize(a, b) 
            && GetAtom() is DictAtom; 
    }

    public override ElementFlags GetKeyKind(string a)
    {
        ElementFlags b = base.GetKeyKind(a);

        if(b != ElementFlags.None)
            return b;

        // The first slot's key is Indirect and the second's a Stream.
        if(a == ManifestStrings.ResolveString(-42070790)) 
            return ElementFlags.Indirect; 

        if(a == ManifestStrings.ResolveString(-42021675)) 
            return ElementFlags.Stream;

        // The third, fourth and fifth keys are optional indirect arrays.
        if(a == ManifestStrings.ResolveString(-42021598)) 
            return ElementFlags.Array | 
                   ElementFlags.Optional | 
                   ElementFlags.Indirect;

        if(a == ManifestStrings.ResolveString(-42021684)) 
            return ElementFlags.Array | 
                   ElementFlags.Optional | 
                   ElementFlags.Indirect;

        if(a == ManifestStrings.ResolveString(-42021576)) 
            return ElementFlags.Array | 
                   ElementFlags.Optional | 
                   ElementFlags.Indirect; 

        return ElementFlags.None; 
    }


    public override void Accept(ContentVisitor a)
    {
        try
        {
            if(!a.BeginElement(this))
                return;

            base.Accept(a);

            SetVisitor(a); 

            a.BeginKey(ManifestStrings.ResolveString(-42070790)); 

            ReferenceNode2 node = GetFirstSlot();

            // An absent slot emits nothing beyond its key.
            if(node != null)
            {
                // A slot whose reference is null first ends the current visitor block, then is
                // visited; a slot with a reference is visited directly. The same check repeats for
                // every slot below.
                if(node.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock(); 

                node.Accept(a);
            }


            a.BeginKey(ManifestStrings.ResolveString(-42021675)); 

            ReferenceNode2 node2 = GetSecondSlot();

            if(node2 != null)
            {
                if(node2.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock(); 

                node2.Accept(a);
            }


            a.BeginKey(ManifestStrings.ResolveString(-42021598)); 

            ReferenceNode2 node3 = GetThirdSlot();

            if(node3 != null)
            {
                if(node3.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock(); 

                node3.Accept(a);
            }


            a.BeginKey(ManifestStrings.ResolveString(-42021684)); 

            ReferenceNode2 node4 = GetFourthSlot();

            if(node4 != null)
            {
                if(node4.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock(); 

                node4.Accept(a);
            }


            a.BeginKey(ManifestStrings.ResolveString(-42021576)); 

            ReferenceNode2 node5 = GetFifthSlot();

            if(node5 != null)
            {
                if(node5.GetReference() == null && GetVisitor() != null)
                    GetVisitor().EndBlock(); 

                node5.Accept(a);
            }


        }
        catch(Exception ex)
        {
            // Errors from any slot stop the remaining slots and are reported to the visitor before
            // the element closes.
            a.ReportError(this, ex); 
        }
        finally
        {
            SetVisitor(null); 
            a.EndElement(this); 
        }
    }

    public override void ResetElements()
    {
        base.ResetElements();

        // All five slots are cleared after the base reset.
        FirstSlot = null;
        SecondSlot = null;
        ThirdSlot = null;
        FourthSlot = null;
        FifthSlot = null;
    }
}
