/*
 * Creates a drawing element whose base name is formatted from the TextMarkupKind, and has three
 * public ways to do it: from a space-separated number string, from a PageGeometry built from a
 * store lookup by id, or from the bounds of store.anjn. Each of these makes a bns drawing from
 * owh().algq(), feeds numbers to wzc, attaches a ScriptNode over an AtomList, then applies the
 * style through owj. The internal constructor wraps an existing object by key, puts a bns around
 * itself and sets no style.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.IG.Atoms;
internal sealed class BezierPathElement : akw
{
    private bns mDrawing;
    public BezierPathElement(DocumentStore store, string name, TextMarkupKind kind, no style) : base(store, string.Format(StringTable.akyj(-1243732457), kind))
    {
        SetDrawing(new bns(owh().algq()));
        // Tokens parse with the invariant culture, so a dot is the decimal separator whatever the
        // current culture is. Doubled, leading or trailing spaces give empty tokens, which throw
        // FormatException.
        double[] p = Array.ConvertAll(name.Split(' '), s => double.Parse(s, NumberFormatInfo.InvariantInfo));
        // Numbers come in groups of eight, which is four x/y pairs, so 16 numbers give 8 points.
        if (p.Length == 0 || p.Length % 8 != 0)
        {
            throw new Exception(StringTable.akyj(-1243732421));
        }
        List<cis> points = new List<cis>();
        for (int i = 0; i < p.Length; i += 2)
        {
            points.Add(new cis(p[i], p[i + 1]));
        }
        PageGeometry geometry = PageGeometry.acge(points.ToArray());
        // wzc receives the raw numbers, while the ScriptNode gets atoms built from the points'
        // geometry.
        GetDrawing().wzc(p);
        GetDrawing().ojm(new ScriptNode(AtomList.ajxk(geometry), this));
        owj(style);
    }
    public BezierPathElement(DocumentStore store, int id, TextMarkupKind kind, no style, awc flags = 0) : base(store, string.Format(StringTable.akyj(-1243732457), kind))
    {
        int mm = 0;
        // The rotation of page amub is used only with ForceComponentWidth; otherwise, or when
        // there is no page, 0 is passed.
        if ((flags & awc.ForceComponentWidth) != 0)
        {
            amue |= akw.aky.ComponentWidth;
            Page current = amub;
            if (current != null)
            {
                mm = current.Rotation;
            }
        }
        double x, y, width, height;
        using (PageGeometry geometry = new PageGeometry(store.__nea4fd52e7192fb1c6db1161d(id, StringTable.akyj(-1244043200))))
        {
            bw bounds = geometry.acgj();
            x = bounds.emh();
            y = bounds.emj();
            width = bounds.eml();
            height = bounds.emf();
        }
        SetDrawing(new bns(owh().algq()));
        // The four values go by ref, so the atoms below hold whatever ald.pac leaves in them.
        GetDrawing().wzc(ald.pac(ref x, ref y, ref width, ref height, mm, (se)kind, (abs)flags));
        AtomList atoms = new AtomList();
        atoms.ajxx(new HexFilter(x));
        atoms.ajxx(new HexFilter(y));
        atoms.ajxx(new HexFilter(width));
        atoms.ajxx(new HexFilter(height));
        GetDrawing().ojm(new ScriptNode(atoms, this));
        owj(style);
    }
    public BezierPathElement(DocumentStore store, TextMarkupKind kind, no style, awc flags = 0) : base(store, string.Format(StringTable.akyj(-1243732457), kind))
    {
        int mm = 0;
        if ((flags & awc.ForceComponentWidth) != 0)
        {
            amue |= akw.aky.ComponentWidth;
            Page current = amub;
            if (current != null)
            {
                mm = current.Rotation;
            }
        }
        double x, y, width, height;
        bw bounds = store.anjn.acgj();
        x = bounds.emh();
        y = bounds.emj();
        width = bounds.eml();
        height = bounds.emf();
        SetDrawing(new bns(owh().algq()));
        GetDrawing().wzc(ald.pac(ref x, ref y, ref width, ref height, mm, (se)kind, (abs)flags));
        AtomList atoms = new AtomList();
        atoms.ajxx(new HexFilter(x));
        atoms.ajxx(new HexFilter(y));
        atoms.ajxx(new HexFilter(width));
        atoms.ajxx(new HexFilter(height));
        GetDrawing().ojm(new ScriptNode(atoms, this));
        owj(style);
    }
    internal BezierPathElement(dje_zVTPW87LTMGGVW8MRJSJUEFRXYP6GC459NMHT2EG3_ejd util, ObjectKey key) : base(util, key)
    {
        SetDrawing(new bns(this));
    }
    public bns GetDrawing()
    {
        return mDrawing;
    }
    private void SetDrawing(bns value)
    {
        mDrawing = value;
    }
}
