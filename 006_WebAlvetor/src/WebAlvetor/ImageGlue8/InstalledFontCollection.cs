/*
 * Builds the family list from installed fonts, creating one FontFamily per distinct family name in
 * enumeration order.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ImageGlue8;

public class InstalledFontCollection : FontCollection
{
    public InstalledFontCollection()
    {
        var l = new List<FontFamily>();
        var h = new HashSet<string>();
        foreach (var f in InstalledFont.GetInstalledFonts())
        {
            if (h.Contains(f.FamilyName) == false)
            {
                h.Add(f.FamilyName);
                // The name is marked as seen before the attempt, so a family whose constructor
                // throws is skipped and never retried.
                try
                {
                    var family = new FontFamily(f.FamilyName);
                    l.Add(family);
                }
                catch
                {
                }
            }
        }
        Families = l.ToArray();
    }
}
