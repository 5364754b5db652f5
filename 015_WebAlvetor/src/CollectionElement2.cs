/*
 * Validates and serializes a dictionary-backed collection element, and gives typed get and set
 * access to its keyed properties. WriteElement walks nine named entries in a fixed order and calls
 * writer.Enter with each key. It records invalid values, count mismatches and caught exceptions on
 * the writer instead of throwing. ResolveFlags marks those same nine keys as supported collection
 * members. The element's current writer is set only for the span of one WriteElement call and is
 * cleared in its finally block, so the child arrays see it only while they are being checked.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class CollectionElement2 : Element
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element ValuesElement;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element RangeElement;
    
    /// <summary>
    /// Holds the index list checked in WriteElement. Its current writer points at this element's
    /// writer only while the indices are being checked.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<int> IndexArray;
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<double> WeightArray;
    
    public CollectionElement2()
    {
    }
    
    /// <summary>
    /// Throws ArgumentException when Accepts turns the atom down, so any instance built this way
    /// has passed that check.
    /// </summary>
    public CollectionElement2(Atom atom, ParseContext context) : this()
    {
        if (!Accepts(atom, context))
            throw new ArgumentException(StringTable.Get(1990498551));
    }
    
    public CollectionElement2(ParseContext context) : this()
    {
        if (!Accepts(context))
            throw new ArgumentException(StringTable.Get(1990500139));
    }
    
    /// <summary>
    /// Wraps the same atom as source. KeepAlive turns keep-alive on, Inactive turns it off, and
    /// Default leaves the inherited setting alone.
    /// </summary>
    public CollectionElement2(Element source, InitMode mode = InitMode.Default) : this()
    {
        if (mode == InitMode.KeepAlive)
            SetKeepAlive(true);
        if (mode == InitMode.Inactive)
            SetKeepAlive(false);
        SetAtom(source.GetAtom());
    }
    
    /// <summary>
    /// Accepts only when the base check passes and the element's value is an AtomDictionary; any
    /// other value type is turned down.
    /// </summary>
    public override bool Accepts(Atom atom, ParseContext context)
    {
        return base.Accepts(atom, context) && (object)GetValue() is AtomDictionary;
    }
    
    /// <summary>
    /// A name the base already knows keeps its flags with Collection added. Otherwise one of the
    /// nine keys walked in WriteElement yields Supported plus Collection, and anything else, null
    /// included, yields zero.
    /// </summary>
    public override ElementFlags ResolveFlags(string name)
    {
        ElementFlags flags = base.ResolveFlags(name);
        if (flags != 0)
            return flags | ElementFlags.Collection;
        if (name != null
            && (name == StringTable.Get(1990485737)
                || name == StringTable.Get(1990479734)
                || name == StringTable.Get(1990479749)
                || name == StringTable.Get(1990479763)
                || name == StringTable.Get(1990479776)
                || name == StringTable.Get(1990479752)
                || name == StringTable.Get(1990479795)
                || name == StringTable.Get(1990479821)
                || name == StringTable.Get(1990479827)))
        {
            flags = ElementFlags.Supported | ElementFlags.Collection;
        }
        return flags;
    }
    
    public override void WriteElement(ElementWriter writer)
    {
        // Every exception below is caught and recorded against this element rather than thrown.
        // The finally block also runs on the early return, so Leave is called whether or not Enter
        // accepted the element.
        try
        {
            if (!writer.Enter(this))
            {
                return;
            }
            base.WriteElement(writer);
            SetCurrentWriter(writer);
            
            // Each Enter names the entry whose checks follow, and the order matches the nine keys
            // listed in ResolveFlags.
            writer.Enter(StringTable.Get(1990485737));
            Element values = GetValuesElement();
            if (values != null && (object)values.GetValue() is AtomValue atomValue)
            {
                int integerValue = atomValue.IntegerValue;
                // A negative integer value such as -3 is recorded as the string "-3"; zero and
                // positive values pass.
                if (integerValue < 0)
                {
                    writer.RecordInvalid(integerValue.ToString());
                }
            }
            // Only instances of a constructed ArrayElement<T> are walked. Each non-null item
            // writes itself through the same writer, and other element types are not descended
            // into.
            if (values != null && values.GetType().IsGenericType && values.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
            {
                IList<Element> items = (IList<Element>)values;
                if (items != null)
                {
                    for (int i = 0, count = items.Count; i < count; i++)
                    {
                        Element item = items[i];
                        if (item != null)
                        {
                            item.WriteElement(writer);
                        }
                    }
                }
            }
            
            writer.Enter(StringTable.Get(1990479734));
            Element range = GetRangeElement();
            if (range != null && range.GetType().IsGenericType && range.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
            {
                IList<Element> items = (IList<Element>)range;
                if (items != null)
                {
                    for (int i = 0, count = items.Count; i < count; i++)
                    {
                        Element item = items[i];
                        if (item != null)
                        {
                            item.WriteElement(writer);
                        }
                    }
                }
            }
            
            // Scale is entered with no range check, and the Visible and Enabled keys below are
            // likewise only entered.
            writer.Enter(StringTable.Get(1990479749));
            
            writer.Enter(StringTable.Get(1990479763));
            double? opacity = GetOpacity();
            // A null opacity fails both lifted comparisons and so passes. A value of 1.2 or -0.1
            // is recorded once, while 0 and 1 themselves are in range.
            if (opacity < 0d)
            {
                writer.RecordInvalid(opacity.ToString());
            }
            if (opacity > 1d)
            {
                writer.RecordInvalid(opacity.ToString());
            }
            
            writer.Enter(StringTable.Get(1990479776));
            
            writer.Enter(StringTable.Get(1990479752));
            string mode = GetMode();
            // Mode must be one of four fixed strings or absent; any other non-null string is
            // recorded exactly as given.
            if (mode != StringTable.Get(1990479852)
                && mode != StringTable.Get(1990479863)
                && mode != StringTable.Get(1990479866)
                && mode != StringTable.Get(1990479375)
                && mode != null)
            {
                writer.RecordInvalid(mode);
            }
            
            writer.Enter(StringTable.Get(1990479795));
            
            writer.Enter(StringTable.Get(1990479821));
            IList<int> indices = GetIndexArray();
            if (indices != null)
            {
                int count = indices.Count;
                // Exactly two indices are expected. A mismatch is recorded, but the loop still
                // checks every entry actually present, so [0, 2, 5] records count 3 against 2 and
                // then the 0.
                if (count != 2)
                {
                    writer.RecordCountMismatch(2, count);
                }
                // The array holds this element's writer only for the loop and loses it in finally,
                // even if reading an entry throws.
                try
                {
                    IndexArray.SetCurrentWriter(GetCurrentWriter());
                    for (int i = 0; i < count; i++)
                    {
                        int index = indices[i];
                        if (index < 1)
                        {
                            writer.RecordInvalid(index.ToString());
                        }
                    }
                }
                finally
                {
                    IndexArray.SetCurrentWriter(null);
                }
            }
            
            writer.Enter(StringTable.Get(1990479827));
            IList<double> weights = GetWeightArray();
            if (weights != null)
            {
                int count = weights.Count;
                if (count != 2)
                {
                    writer.RecordCountMismatch(2, count);
                }
                try
                {
                    WeightArray.SetCurrentWriter(GetCurrentWriter());
                    for (int i = 0; i < count; i++)
                    {
                        double weight = weights[i];
                        // Each weight must lie in [0, 1]. NaN fails both comparisons and is not
                        // recorded, so [0.5, 1.5] records only "1.5".
                        if (weight < 0d)
                        {
                            writer.RecordInvalid(weight.ToString());
                        }
                        if (weight > 1d)
                        {
                            writer.RecordInvalid(weight.ToString());
                        }
                    }
                }
                finally
                {
                    WeightArray.SetCurrentWriter(null);
                }
            }
        }
        catch (Exception ex)
        {
            writer.RecordError(this, ex);
        }
        finally
        {
            // Clearing the writer here keeps it from outliving this call, including after an
            // exception or the early return.
            SetCurrentWriter(null);
            writer.Leave(this);
        }
    }
    
    /// <summary>
    /// The scale, opacity, visible, mode and enabled accessors each read or write one keyed
    /// property. Each uses the same key WriteElement enters for it, so a value set here is what the
    /// matching check later reads.
    /// </summary>
    public double? GetScale()
    {
        return GetDoubleProperty(StringTable.Get(1990479749));
    }
    
    public void SetScale(double? value)
    {
        SetDoubleProperty(StringTable.Get(1990479749), value);
    }
    
    public double? GetOpacity()
    {
        return GetDoubleProperty(StringTable.Get(1990479763));
    }
    
    public void SetOpacity(double? value)
    {
        SetDoubleProperty(StringTable.Get(1990479763), value);
    }
    
    public bool? GetVisible()
    {
        return GetBoolProperty(StringTable.Get(1990479776));
    }
    
    public void SetVisible(bool? value)
    {
        SetBoolProperty(StringTable.Get(1990479776), value);
    }
    
    public string GetMode()
    {
        return GetStringProperty(StringTable.Get(1990479752));
    }
    
    public void SetMode(string value)
    {
        SetStringProperty(StringTable.Get(1990479752), value);
    }
    
    public bool? GetEnabled()
    {
        return GetBoolProperty(StringTable.Get(1990479795));
    }
    
    public void SetEnabled(bool? value)
    {
        SetBoolProperty(StringTable.Get(1990479795), value);
    }
    
    /// <summary>
    /// Clears the four child-element fields after the base reset, so none carry over past it.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();
        ValuesElement = null;
        RangeElement = null;
        IndexArray = null;
        WeightArray = null;
    }
    
    private static class Defaults
    {
        public static Element.ElementDefault DefaultValue;
    }
}
