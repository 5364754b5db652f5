/*
 * Decides whether a page's content, or any form object reachable from it, contains a marker line
 * that HasHeaderLine recognises. HasEmbeddedContent checks the page's own content first, then
 * gathers form objects from the page's atoms and walks the forms nested inside them. It shares the
 * caller's seen set of amud values, so each object is expanded once even when references loop.
 * Each form's data is read in two passes: the length first, then the bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.IG.Atoms;

internal sealed class ContentScanner
{
    public ContentScanner()
    {
    }

    internal static void ApplyDefaultFlags(Document3 document)
    {
        document.__n039cc3082ed3eba64d31e107(0, StringTable.adwg(1990448134), true);
    }

    internal static bool HasEmbeddedContent(Page2 page, bool inherited, HashSet<int> seen)
    {
        if (HasHeaderLine(page.GetContentData()))
            return true;
        List<FormXObject> forms = new List<FormXObject>();
        // Each resolved object's amud goes into seen before nested forms are walked, so these
        // top-level objects are not queued a second time.
        foreach (Atom reference in page.CollectAtoms(StringTable.adwg(1990506439), inherited, true, true, true, seen))
        {
            ParseContext obj = page.nxf(reference);
            if (obj != null)
                seen.Add(obj.amud);
            FormXObject form = obj as FormXObject;
            if (form != null)
                forms.Add(form);
        }
        List<FormXObject> pending = new List<FormXObject>(forms);
        while (pending.Count > 0)
        {
            // pending works as a stack. Each newly found form goes into forms, for the byte scan,
            // and into pending, for further expansion.
            FormXObject current = pending[pending.Count - 1];
            pending.RemoveAt(pending.Count - 1);
            HashSet<Atom> found = new HashSet<Atom>();
            current.GetEntries(StringTable.adwg(1990506439), true, true, seen, found);
            foreach (Atom reference in found)
            {
                ParseContext obj = page.nxf(reference);
                if (obj != null && !seen.Contains(obj.amud))
                {
                    seen.Add(obj.amud);
                    FormXObject form = obj as FormXObject;
                    if (form != null)
                    {
                        forms.Add(form);
                        pending.Add(form);
                    }
                }
            }
        }
        foreach (FormXObject form in forms)
        {
            byte[] data = null;
            try
            {
                // The first qke call, with a null buffer, yields the length. Any exception while
                // reading leaves data null, which HasHeaderLine treats as no match.
                int length = form.qke(null, 0, int.MaxValue);
                if (length > 0)
                {
                    data = new byte[length];
                    form.qke(data, 0, int.MaxValue);
                }
            }
            catch
            {
                data = null;
            }
            if (HasHeaderLine(data))
                return true;
        }
        return false;
    }

    internal static bool HasHeaderLine(byte[] data)
    {
        if (data == null)
            return false;
        // Each pass searches from position for the table marker through gdp. The loop increment
        // then moves one byte past the match, so the next search does not find the same one.
        for (int position = 0; position >= 0; position++)
        {
            position = NumberParser.gdp(data, StringTable.adwg(1990448145), position, data.Length - position);
            // At least 16 bytes must follow the match, otherwise the scan ends.
            if (position < 0 || data.Length - position < 16)
                break;
            string header = Encoding.ASCII.GetString(data, position, 16);
            // Skips 6 characters when the window starts with the second table string and 2
            // otherwise. The line is accepted only if the next character is whitespace and what
            // remains after trimming is empty or begins with a digit.
            if (header.StartsWith(StringTable.adwg(1990448154)))
                header = header.Substring(6);
            else
                header = header.Substring(2);
            if (char.IsWhiteSpace(header[0]))
            {
                header = header.Trim();
                if (header.Length == 0 || char.IsNumber(header[0]))
                    return true;
            }
        }
        return false;
    }
}
