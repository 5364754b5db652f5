// Restored for the build: the face lookup behind InstalledFont.Resolve(name, weight, italic[, session]) (ImageGlue6/7
// Canvas.FamilyToFont/AddFont and ImageGlue7 XText's bold/italic faces), missing in every copy.
// - MatchFamily(name[, session]): the faces of the family: the session's own fonts of that family first, then the
//   installed ones (FindFamily), in the order GetFamilyNames(session) reads them.
// - Resolve(faces, weight, stretch, italic): the face nearest the request, null when the family has none (XText then
//   keeps its synthetic styles; "a bold face found for bold italic still keeps synthetic italic", so the nearest face
//   need not match both). Order as the public CSS Fonts font-matching rules: the italic state first, then the nearest
//   weight (the engine's 100-900 scale, InstalledFont.FontWeight); on a tie the first face. The callers pass stretch 0
//   (no preference) and InstalledFont has no stretch accessor, so it is not compared.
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
