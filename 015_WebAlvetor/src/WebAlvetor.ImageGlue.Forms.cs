/*
 * ContainerElement5 reads an attribute and fills its child list at construction. When applied, it
 * draws each child in order with the same writer, state and args. When args are given, it advances
 * a cursor before the children and sets that cursor as the target after them. DefaultKindSource
 * always reports kind 2.
 */
#pragma warning disable CS0108
using System.Collections.Generic;

/// <summary>
/// An element that applies all of its child elements in turn.
/// </summary>
internal sealed class ContainerElement5 : ElementBase2 {
    private string _attributeValue;
    private List<ElementBase2> _children = new List<ElementBase2>();

    public ContainerElement5(ElementBase2 parent) : base(parent, new ElementBase2.Cursor()) {
        acsa = StringTable.adwg(1990520735);
        ReadAttributes();
    }

    public string GetAttributeValue() {
        return _attributeValue;
    }

    public override void ReadAttributes() {
        _attributeValue = acrv.GetAttribute(StringTable.adwg(1990286862));
        // acrw.wal fills _children, the list that Apply iterates, so this must run before Apply;
        // the constructor runs it.
        acrw.wal(StringTable.adwg(1990520735), this, _children);
    }

    public sealed override void Apply(ContentStreamWriter writer, PageState state, DrawArgs args) {
        ElementBase2.Cursor cursor = args == null ? null : Advance(args);
        for (int i = 0; i < _children.Count; i++) {
            _children[i].Apply(writer, state, args);
        }
        if (cursor != null) {
            SetTarget(cursor);
        }
    }
}

internal sealed class DefaultKindSource : CallableBase {
    public override AtomKind GetKind() {
        return (AtomKind)2;
    }
}
