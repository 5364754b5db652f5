internal sealed partial class InstalledFont
{
    private static InstalledFont[] MatchFamily(string name)
    {
        return FindFamily(name);
    }

    private static InstalledFont[] MatchFamily(string name, InstalledFont.FontSession session)
    {
        System.Collections.Generic.List<InstalledFont> faces = new System.Collections.Generic.List<InstalledFont>();
        if (session != null)
        {
            foreach (InstalledFont font in session.GetFonts())
            {
                if (GeneralUtilities.EqualsIgnoreCase(font.FamilyName, name))
                    faces.Add(font);
            }
        }
        faces.AddRange(FindFamily(name));
        return faces.ToArray();
    }

    private static InstalledFont Resolve(InstalledFont[] faces, int weight, int stretch, bool italic)
    {
        InstalledFont best = null;
        int bestScore = int.MaxValue;
        foreach (InstalledFont face in faces)
        {
            int score = (face.IsItalic == italic ? 0 : 10000) + System.Math.Abs(face.Weight - weight);
            if (score < bestScore)
            {
                best = face;
                bestScore = score;
            }
        }
        return best;
    }
}
