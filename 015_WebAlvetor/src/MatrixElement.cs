/*
 * An element whose value must be an AtomList, exposed as a list of doubles. GetMatrix wraps algo()
 * and algm() in an AtomicArrayElement restricted to numbers on first use and caches it. SetMatrix
 * replaces the contents through that cache. Write emits the element and reports a null matrix or
 * one of the wrong length to the writer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class MatrixElement : Element
{
    /// <summary>
    /// The cached wrapper stays null until GetMatrix first builds it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AtomicArrayElement<double> Matrix;

    public MatrixElement()
    {
    }

    public MatrixElement(Atom name, ParseContext context)
    : this()
    {
        if (!IsValid(name, context))
            throw new ArgumentException(StringTable.adwg(1990498551));
    }

    public MatrixElement(ParseContext context)
    : this()
    {
        if (!IsValid(context))
            throw new ArgumentException(StringTable.adwg(1990500139));
    }

    public MatrixElement(Element source, InitMode mode = InitMode.Full)
    : this()
    {
        // Empty and TopLevelOnly call algc with true and false respectively; Full calls neither.
        // In every mode the element is then loaded from the source's algm().
        if (mode == InitMode.Empty)
            algc(true);
        if (mode == InitMode.TopLevelOnly)
            algc(false);
        __ne206b58d82add01ce440cdd3(source.algm());
    }

    protected override void __ne206b58d82add01ce440cdd3(ParseContext context)
    {
        // Validates against a fresh AtomList name, and the boolean result is discarded.
        IsValid(new AtomList(), context);
    }

    public override bool IsValid(Atom name, ParseContext context)
    {
        return base.IsValid(name, context) && algo() is AtomList;
    }

    public override void Write(ElementWriter writer)
    {
        try
        {
            if (!writer.__n44b977c5a62e178b77d1971d(this))
                return;
            base.Write(writer);
            algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990517117));
            IList<double> matrix = GetMatrix();
            // A matrix is expected to hold exactly six numbers. A different count is reported to
            // the writer with both the expected 6 and the actual count.
            if (matrix == null)
                writer.__n939bf9a9f8b22deef6899a7c();
            else if (matrix.Count != 6)
                writer.__n5db584360d07c81a5d3b3759(6, matrix.Count);
        }
        catch (Exception ex)
        {
            writer.__n5af374e949600c2c55db5594(this, ex);
        }
        finally
        {
            algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }

    public IList<double> GetMatrix()
    {
        if (Matrix == null)
        {
            Matrix = new AtomicArrayElement<double>(algo(), algm());
            Matrix.aldl(AtomicTypes.Numbers);
        }
        return Matrix;
    }

    public void SetMatrix(IList<double> values)
    {
        if (Matrix == null)
            GetMatrix();
        if (Matrix == null)
            return;
        // Existing values are cleared first, so a null argument leaves an empty matrix rather than
        // the old values.
        Matrix.Clear();
        if (values != null)
        {
            foreach (double value in values)
                Matrix.Add(value);
        }
    }
}
