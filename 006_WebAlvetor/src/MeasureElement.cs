/*
 * Dictionary-backed element with a string label and a nullable double size, both stored under keys
 * through the base class getters and setters. Accept reports the label, then the size, to a
 * ContentVisitor. GetKeyKind and CollectKeys describe the two keys. Unlike the sealed elements
 * beside it, this class can be subclassed.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal class MeasureElement : Element
{
    public MeasureElement()
    {
    }

    public MeasureElement(Atom A_0, IndirectObject A_1) : this()
    {
        if (!this.Initialize(A_0, A_1))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public MeasureElement(IndirectObject A_0) : this()
    {
        if (!this.Initialize(A_0))
        {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    public MeasureElement(Element A_0, CreateMode A_1 = CreateMode.Default) : this()
    {
        if (A_1 == CreateMode.Owned)
        {
            this.SetOwnsAtom(true);
        }
        if (A_1 == CreateMode.Shared)
        {
            this.SetOwnsAtom(false);
        }
        this.AttachDocument(A_0.GetDocument());
    }

    public override bool Initialize(Atom A_0, IndirectObject A_1)
    {
        // Requires a DictAtom after base initialization; otherwise the constructor taking an Atom
        // throws ArgumentException.
        return base.Initialize(A_0, A_1) && this.GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> A_0)
    {
        base.CollectKeys(A_0);
        // Only the size key is collected. The label key is recognized by GetKeyKind but not listed
        // here.
        A_0.AddRange(new string[]{ManifestStrings.ResolveString(-42074043)});
    }

    public override ElementFlags GetKeyKind(string A_0)
    {
        // Base flags take precedence; a key outside the two below returns 0.
        ElementFlags result = base.GetKeyKind(A_0);
        if (result != 0)
        {
            return result;
        }
        if (A_0 == ManifestStrings.ResolveString(-42045466))
        {
            return ElementFlags.Known;
        }
        if (A_0 == ManifestStrings.ResolveString(-42074043))
        {
            return ElementFlags.Known;
        }
        return result;
    }

    public override void Accept(ContentVisitor A_0)
    {
        try
        {
            // The early return still reaches finally, which pairs EndElement with BeginElement.
            if (!A_0.BeginElement(this))
            {
                return;
            }
            base.Accept(A_0);
            this.SetVisitor(A_0);
            A_0.BeginKey(ManifestStrings.ResolveString(-42045466));
            string text = this.GetLabel();
            // The label is forwarded only when it is non-null and differs from one fixed resolved
            // string. A null label produces no visitor call at all.
            if (!(text == ManifestStrings.ResolveString(-42023221)))
            {
                if (text != null)
                {
                    A_0.ProcessOperator(text);
                }
            }
            A_0.BeginKey(ManifestStrings.ResolveString(-42074043));
            // A missing size is answered with BeginBlock; a present size produces no call.
            if (this.GetSize() == null)
            {
                A_0.BeginBlock();
            }
        }
        catch (Exception e)
        {
            // Exceptions are reported rather than thrown, and finally then resets the visitor.
            A_0.ReportError(this, e);
        }
        finally
        {
            this.SetVisitor(null);
            A_0.EndElement(this);
        }
    }

    public string GetLabel()
    {
        return base.GetStringValue(ManifestStrings.ResolveString(-42045466));
    }

    public void SetLabel(string A_0)
    {
        base.SetStringValue(ManifestStrings.ResolveString(-42045466), A_0);
    }

    public double? GetSize()
    {
        return base.GetDoubleValue(ManifestStrings.ResolveString(-42074043));
    }

    public void SetSize(double? A_0)
    {
        base.SetDoubleValue(ManifestStrings.ResolveString(-42074043), A_0);
    }

    public override void ResetElements()
    {
        base.ResetElements();
    }
}
