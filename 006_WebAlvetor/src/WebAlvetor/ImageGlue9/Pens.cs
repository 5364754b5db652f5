namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Pens for all the standard colors are contained in this class.
/// These are static properties which create and return a Pen of
/// the specified color on the fly.
/// </summary>
public static class Pens
{
    /// <summary>
    /// Gets the Alice blue <see cref="Pen"/>.
    /// </summary>
    public static Pen AliceBlue { get { return new Pen(Color.AliceBlue); } }

    /// <summary>
    /// Gets the antique white <see cref="Pen"/>.
    /// </summary>
    public static Pen AntiqueWhite { get { return new Pen(Color.AntiqueWhite); } }

    /// <summary>
    /// Gets the App workspace <see cref="Pen"/>.
    /// </summary>
    public static Pen AppWorkspace { get { return new Pen(Color.AppWorkspace); } }

    /// <summary>
    /// Gets the aqua <see cref="Pen"/>.
    /// </summary>
    public static Pen Aqua { get { return new Pen(Color.Aqua); } }

    /// <summary>
    /// Gets the aquamarine <see cref="Pen"/>.
    /// </summary>
    public static Pen Aquamarine { get { return new Pen(Color.Aquamarine); } }

    /// <summary>
    /// Gets the azure <see cref="Pen"/>.
    /// </summary>
    public static Pen Azure { get { return new Pen(Color.Azure); } }

    /// <summary>
    /// Gets the beige <see cref="Pen"/>.
    /// </summary>
    public static Pen Beige { get { return new Pen(Color.Beige); } }

    /// <summary>
    /// Gets the bisque <see cref="Pen"/>.
    /// </summary>
    public static Pen Bisque { get { return new Pen(Color.Bisque); } }

    /// <summary>
    /// Gets the black <see cref="Pen"/>.
    /// </summary>
    public static Pen Black { get { return new Pen(Color.Black); } }

    /// <summary>
    /// Gets the blanched almond <see cref="Pen"/>.
    /// </summary>
    public static Pen BlanchedAlmond { get { return new Pen(Color.BlanchedAlmond); } }

    /// <summary>
    /// Gets the blue <see cref="Pen"/>.
    /// </summary>
    public static Pen Blue { get { return new Pen(Color.Blue); } }

    /// <summary>
    /// Gets the blue violet <see cref="Pen"/>.
    /// </summary>
    public static Pen BlueViolet { get { return new Pen(Color.BlueViolet); } }

    /// <summary>
    /// Gets the brown <see cref="Pen"/>.
    /// </summary>
    public static Pen Brown { get { return new Pen(Color.Brown); } }

    /// <summary>
    /// Gets the burlywood <see cref="Pen"/>.
    /// </summary>
    public static Pen BurlyWood { get { return new Pen(Color.BurlyWood); } }

    /// <summary>
    /// Gets the cadet blue <see cref="Pen"/>.
    /// </summary>
    public static Pen CadetBlue { get { return new Pen(Color.CadetBlue); } }

    /// <summary>
    /// Gets the chartreuse <see cref="Pen"/>.
    /// </summary>
    public static Pen Chartreuse { get { return new Pen(Color.Chartreuse); } }

    /// <summary>
    /// Gets the chocolate <see cref="Pen"/>.
    /// </summary>
    public static Pen Chocolate { get { return new Pen(Color.Chocolate); } }

    /// <summary>
    /// Gets the control <see cref="Pen"/>.
    /// </summary>
    public static Pen Control { get { return new Pen(Color.Control); } }

    /// <summary>
    /// Gets the control dark <see cref="Pen"/>.
    /// </summary>
    public static Pen ControlDark { get { return new Pen(Color.ControlDark); } }

    /// <summary>
    /// Gets the control dark dark <see cref="Pen"/>.
    /// </summary>
    public static Pen ControlDarkDark { get { return new Pen(Color.ControlDarkDark); } }

    /// <summary>
    /// Gets the control light <see cref="Pen"/>.
    /// </summary>
    public static Pen ControlLight { get { return new Pen(Color.ControlLight); } }

    /// <summary>
    /// Gets the control light light <see cref="Pen"/>.
    /// </summary>
    public static Pen ControlLightLight { get { return new Pen(Color.ControlLightLight); } }

    /// <summary>
    /// Gets the control text <see cref="Pen"/>.
    /// </summary>
    public static Pen ControlText { get { return new Pen(Color.ControlText); } }

    /// <summary>
    /// Gets the coral <see cref="Pen"/>.
    /// </summary>
    public static Pen Coral { get { return new Pen(Color.Coral); } }

    /// <summary>
    /// Gets the cornflower blue <see cref="Pen"/>.
    /// </summary>
    public static Pen CornflowerBlue { get { return new Pen(Color.CornflowerBlue); } }

    /// <summary>
    /// Gets the cornsilk <see cref="Pen"/>.
    /// </summary>
    public static Pen Cornsilk { get { return new Pen(Color.Cornsilk); } }

    /// <summary>
    /// Gets the crimson <see cref="Pen"/>.
    /// </summary>
    public static Pen Crimson { get { return new Pen(Color.Crimson); } }

    /// <summary>
    /// Gets the cyan <see cref="Pen"/>.
    /// </summary>
    public static Pen Cyan { get { return new Pen(Color.Cyan); } }

    /// <summary>
    /// Gets the dark blue <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkBlue { get { return new Pen(Color.DarkBlue); } }

    /// <summary>
    /// Gets the dark cyan <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkCyan { get { return new Pen(Color.DarkCyan); } }

    /// <summary>
    /// Gets the dark goldenrod <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkGoldenrod { get { return new Pen(Color.DarkGoldenrod); } }

    /// <summary>
    /// Gets the dark gray <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkGray { get { return new Pen(Color.DarkGray); } }

    /// <summary>
    /// Gets the dark green <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkGreen { get { return new Pen(Color.DarkGreen); } }

    /// <summary>
    /// Gets the dark khaki <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkKhaki { get { return new Pen(Color.DarkKhaki); } }

    /// <summary>
    /// Gets the dark magenta <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkMagenta { get { return new Pen(Color.DarkMagenta); } }

    /// <summary>
    /// Gets the dark olive green <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkOliveGreen { get { return new Pen(Color.DarkOliveGreen); } }

    /// <summary>
    /// Gets the dark orange <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkOrange { get { return new Pen(Color.DarkOrange); } }

    /// <summary>
    /// Gets the dark orchid <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkOrchid { get { return new Pen(Color.DarkOrchid); } }

    /// <summary>
    /// Gets the dark red <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkRed { get { return new Pen(Color.DarkRed); } }

    /// <summary>
    /// Gets the dark salmon <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkSalmon { get { return new Pen(Color.DarkSalmon); } }

    /// <summary>
    /// Gets the dark sea green <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkSeaGreen { get { return new Pen(Color.DarkSeaGreen); } }

    /// <summary>
    /// Gets the dark slate blue <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkSlateBlue { get { return new Pen(Color.DarkSlateBlue); } }

    /// <summary>
    /// Gets the dark slate gray <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkSlateGray { get { return new Pen(Color.DarkSlateGray); } }

    /// <summary>
    /// Gets the dark turquoise <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkTurquoise { get { return new Pen(Color.DarkTurquoise); } }

    /// <summary>
    /// Gets the dark violet <see cref="Pen"/>.
    /// </summary>
    public static Pen DarkViolet { get { return new Pen(Color.DarkViolet); } }

    /// <summary>
    /// Gets the deep pink <see cref="Pen"/>.
    /// </summary>
    public static Pen DeepPink { get { return new Pen(Color.DeepPink); } }

    /// <summary>
    /// Gets the deep sky blue <see cref="Pen"/>.
    /// </summary>
    public static Pen DeepSkyBlue { get { return new Pen(Color.DeepSkyBlue); } }

    /// <summary>
    /// Gets the desktop <see cref="Pen"/>.
    /// </summary>
    public static Pen Desktop { get { return new Pen(Color.Desktop); } }

    /// <summary>
    /// Gets the dim gray <see cref="Pen"/>.
    /// </summary>
    public static Pen DimGray { get { return new Pen(Color.DimGray); } }

    /// <summary>
    /// Gets the dodger blue <see cref="Pen"/>.
    /// </summary>
    public static Pen DodgerBlue { get { return new Pen(Color.DodgerBlue); } }

    /// <summary>
    /// Gets the firebrick <see cref="Pen"/>.
    /// </summary>
    public static Pen Firebrick { get { return new Pen(Color.Firebrick); } }

    /// <summary>
    /// Gets the floral white <see cref="Pen"/>.
    /// </summary>
    public static Pen FloralWhite { get { return new Pen(Color.FloralWhite); } }

    /// <summary>
    /// Gets the forest green <see cref="Pen"/>.
    /// </summary>
    public static Pen ForestGreen { get { return new Pen(Color.ForestGreen); } }

    /// <summary>
    /// Gets the fuchsia <see cref="Pen"/>.
    /// </summary>
    public static Pen Fuchsia { get { return new Pen(Color.Fuchsia); } }

    /// <summary>
    /// Gets the gainsboro <see cref="Pen"/>.
    /// </summary>
    public static Pen Gainsboro { get { return new Pen(Color.Gainsboro); } }

    /// <summary>
    /// Gets the ghost white <see cref="Pen"/>.
    /// </summary>
    public static Pen GhostWhite { get { return new Pen(Color.GhostWhite); } }

    /// <summary>
    /// Gets the gold <see cref="Pen"/>.
    /// </summary>
    public static Pen Gold { get { return new Pen(Color.Gold); } }

    /// <summary>
    /// Gets the goldenrod <see cref="Pen"/>.
    /// </summary>
    public static Pen Goldenrod { get { return new Pen(Color.Goldenrod); } }

    /// <summary>
    /// Gets the gray <see cref="Pen"/>.
    /// </summary>
    public static Pen Gray { get { return new Pen(Color.Gray); } }

    /// <summary>
    /// Gets the gray text <see cref="Pen"/>.
    /// </summary>
    public static Pen GrayText { get { return new Pen(Color.GrayText); } }

    /// <summary>
    /// Gets the green <see cref="Pen"/>.
    /// </summary>
    public static Pen Green { get { return new Pen(Color.Green); } }

    /// <summary>
    /// Gets the green yellow <see cref="Pen"/>.
    /// </summary>
    public static Pen GreenYellow { get { return new Pen(Color.GreenYellow); } }

    /// <summary>
    /// Gets the highlight <see cref="Pen"/>.
    /// </summary>
    public static Pen Highlight { get { return new Pen(Color.Highlight); } }

    /// <summary>
    /// Gets the highlight text <see cref="Pen"/>.
    /// </summary>
    public static Pen HighlightText { get { return new Pen(Color.HighlightText); } }

    /// <summary>
    /// Gets the honeydew <see cref="Pen"/>.
    /// </summary>
    public static Pen Honeydew { get { return new Pen(Color.Honeydew); } }

    /// <summary>
    /// Gets the hot pink <see cref="Pen"/>.
    /// </summary>
    public static Pen HotPink { get { return new Pen(Color.HotPink); } }

    /// <summary>
    /// Gets the hot track <see cref="Pen"/>.
    /// </summary>
    public static Pen HotTrack { get { return new Pen(Color.HotTrack); } }

    /// <summary>
    /// Gets the inactive border <see cref="Pen"/>.
    /// </summary>
    public static Pen InactiveBorder { get { return new Pen(Color.InactiveBorder); } }

    /// <summary>
    /// Gets the inactive caption <see cref="Pen"/>.
    /// </summary>
    public static Pen InactiveCaption { get { return new Pen(Color.InactiveCaption); } }

    /// <summary>
    /// Gets the inactive caption text <see cref="Pen"/>.
    /// </summary>
    public static Pen InactiveCaptionText { get { return new Pen(Color.InactiveCaptionText); } }

    /// <summary>
    /// Gets the indian red <see cref="Pen"/>.
    /// </summary>
    public static Pen IndianRed { get { return new Pen(Color.IndianRed); } }

    /// <summary>
    /// Gets the indigo <see cref="Pen"/>.
    /// </summary>
    public static Pen Indigo { get { return new Pen(Color.Indigo); } }

    /// <summary>
    /// Gets the info <see cref="Pen"/>.
    /// </summary>
    public static Pen Info { get { return new Pen(Color.Info); } }

    /// <summary>
    /// Gets the info text <see cref="Pen"/>.
    /// </summary>
    public static Pen InfoText { get { return new Pen(Color.InfoText); } }

    /// <summary>
    /// Gets the ivory <see cref="Pen"/>.
    /// </summary>
    public static Pen Ivory { get { return new Pen(Color.Ivory); } }

    /// <summary>
    /// Gets the khaki <see cref="Pen"/>.
    /// </summary>
    public static Pen Khaki { get { return new Pen(Color.Khaki); } }

    /// <summary>
    /// Gets the lavender <see cref="Pen"/>.
    /// </summary>
    public static Pen Lavender { get { return new Pen(Color.Lavender); } }

    /// <summary>
    /// Gets the lavender blush <see cref="Pen"/>.
    /// </summary>
    public static Pen LavenderBlush { get { return new Pen(Color.LavenderBlush); } }

    /// <summary>
    /// Gets the lawn green <see cref="Pen"/>.
    /// </summary>
    public static Pen LawnGreen { get { return new Pen(Color.LawnGreen); } }

    /// <summary>
    /// Gets the lemon chiffon <see cref="Pen"/>.
    /// </summary>
    public static Pen LemonChiffon { get { return new Pen(Color.LemonChiffon); } }

    /// <summary>
    /// Gets the light blue <see cref="Pen"/>.
    /// </summary>
    public static Pen LightBlue { get { return new Pen(Color.LightBlue); } }

    /// <summary>
    /// Gets the light coral <see cref="Pen"/>.
    /// </summary>
    public static Pen LightCoral { get { return new Pen(Color.LightCoral); } }

    /// <summary>
    /// Gets the light cyan <see cref="Pen"/>.
    /// </summary>
    public static Pen LightCyan { get { return new Pen(Color.LightCyan); } }

    /// <summary>
    /// Gets the light goldenrod yellow <see cref="Pen"/>.
    /// </summary>
    public static Pen LightGoldenrodYellow { get { return new Pen(Color.LightGoldenrodYellow); } }

    /// <summary>
    /// Gets the light gray <see cref="Pen"/>.
    /// </summary>
    public static Pen LightGray { get { return new Pen(Color.LightGray); } }

    /// <summary>
    /// Gets the light green <see cref="Pen"/>.
    /// </summary>
    public static Pen LightGreen { get { return new Pen(Color.LightGreen); } }

    /// <summary>
    /// Gets the light pink <see cref="Pen"/>.
    /// </summary>
    public static Pen LightPink { get { return new Pen(Color.LightPink); } }

    /// <summary>
    /// Gets the light salmon <see cref="Pen"/>.
    /// </summary>
    public static Pen LightSalmon { get { return new Pen(Color.LightSalmon); } }

    /// <summary>
    /// Gets the light sea green <see cref="Pen"/>.
    /// </summary>
    public static Pen LightSeaGreen { get { return new Pen(Color.LightSeaGreen); } }

    /// <summary>
    /// Gets the light sky blue <see cref="Pen"/>.
    /// </summary>
    public static Pen LightSkyBlue { get { return new Pen(Color.LightSkyBlue); } }

    /// <summary>
    /// Gets the light slate gray <see cref="Pen"/>.
    /// </summary>
    public static Pen LightSlateGray { get { return new Pen(Color.LightSlateGray); } }

    /// <summary>
    /// Gets the light steel blue <see cref="Pen"/>.
    /// </summary>
    public static Pen LightSteelBlue { get { return new Pen(Color.LightSteelBlue); } }

    /// <summary>
    /// Gets the light yellow <see cref="Pen"/>.
    /// </summary>
    public static Pen LightYellow { get { return new Pen(Color.LightYellow); } }

    /// <summary>
    /// Gets the lime <see cref="Pen"/>.
    /// </summary>
    public static Pen Lime { get { return new Pen(Color.Lime); } }

    /// <summary>
    /// Gets the lime green <see cref="Pen"/>.
    /// </summary>
    public static Pen LimeGreen { get { return new Pen(Color.LimeGreen); } }

    /// <summary>
    /// Gets the linen <see cref="Pen"/>.
    /// </summary>
    public static Pen Linen { get { return new Pen(Color.Linen); } }

    /// <summary>
    /// Gets the magenta <see cref="Pen"/>.
    /// </summary>
    public static Pen Magenta { get { return new Pen(Color.Magenta); } }

    /// <summary>
    /// Gets the maroon <see cref="Pen"/>.
    /// </summary>
    public static Pen Maroon { get { return new Pen(Color.Maroon); } }

    /// <summary>
    /// Gets the medium aquamarine <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumAquamarine { get { return new Pen(Color.MediumAquamarine); } }

    /// <summary>
    /// Gets the medium blue <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumBlue { get { return new Pen(Color.MediumBlue); } }

    /// <summary>
    /// Gets the medium orchid <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumOrchid { get { return new Pen(Color.MediumOrchid); } }

    /// <summary>
    /// Gets the medium purple <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumPurple { get { return new Pen(Color.MediumPurple); } }

    /// <summary>
    /// Gets the medium sea green <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumSeaGreen { get { return new Pen(Color.MediumSeaGreen); } }

    /// <summary>
    /// Gets the medium slate blue <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumSlateBlue { get { return new Pen(Color.MediumSlateBlue); } }

    /// <summary>
    /// Gets the medium spring green <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumSpringGreen { get { return new Pen(Color.MediumSpringGreen); } }

    /// <summary>
    /// Gets the medium turquoise <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumTurquoise { get { return new Pen(Color.MediumTurquoise); } }

    /// <summary>
    /// Gets the medium violet red <see cref="Pen"/>.
    /// </summary>
    public static Pen MediumVioletRed { get { return new Pen(Color.MediumVioletRed); } }

    /// <summary>
    /// Gets the menu <see cref="Pen"/>.
    /// </summary>
    public static Pen Menu { get { return new Pen(Color.Menu); } }

    /// <summary>
    /// Gets the menu text <see cref="Pen"/>.
    /// </summary>
    public static Pen MenuText { get { return new Pen(Color.MenuText); } }

    /// <summary>
    /// Gets the midnight blue <see cref="Pen"/>.
    /// </summary>
    public static Pen MidnightBlue { get { return new Pen(Color.MidnightBlue); } }

    /// <summary>
    /// Gets the mint cream <see cref="Pen"/>.
    /// </summary>
    public static Pen MintCream { get { return new Pen(Color.MintCream); } }

    /// <summary>
    /// Gets the misty rose <see cref="Pen"/>.
    /// </summary>
    public static Pen MistyRose { get { return new Pen(Color.MistyRose); } }

    /// <summary>
    /// Gets the moccasin <see cref="Pen"/>.
    /// </summary>
    public static Pen Moccasin { get { return new Pen(Color.Moccasin); } }

    /// <summary>
    /// Gets the navajo white <see cref="Pen"/>.
    /// </summary>
    public static Pen NavajoWhite { get { return new Pen(Color.NavajoWhite); } }

    /// <summary>
    /// Gets the navy <see cref="Pen"/>.
    /// </summary>
    public static Pen Navy { get { return new Pen(Color.Navy); } }

    /// <summary>
    /// Gets the old lace <see cref="Pen"/>.
    /// </summary>
    public static Pen OldLace { get { return new Pen(Color.OldLace); } }

    /// <summary>
    /// Gets the olive <see cref="Pen"/>.
    /// </summary>
    public static Pen Olive { get { return new Pen(Color.Olive); } }

    /// <summary>
    /// Gets the olive drab <see cref="Pen"/>.
    /// </summary>
    public static Pen OliveDrab { get { return new Pen(Color.OliveDrab); } }

    /// <summary>
    /// Gets the orange <see cref="Pen"/>.
    /// </summary>
    public static Pen Orange { get { return new Pen(Color.Orange); } }

    /// <summary>
    /// Gets the orange red <see cref="Pen"/>.
    /// </summary>
    public static Pen OrangeRed { get { return new Pen(Color.OrangeRed); } }

    /// <summary>
    /// Gets the orchid <see cref="Pen"/>.
    /// </summary>
    public static Pen Orchid { get { return new Pen(Color.Orchid); } }

    /// <summary>
    /// Gets the pale goldenrod <see cref="Pen"/>.
    /// </summary>
    public static Pen PaleGoldenrod { get { return new Pen(Color.PaleGoldenrod); } }

    /// <summary>
    /// Gets the pale green <see cref="Pen"/>.
    /// </summary>
    public static Pen PaleGreen { get { return new Pen(Color.PaleGreen); } }

    /// <summary>
    /// Gets the pale turquoise <see cref="Pen"/>.
    /// </summary>
    public static Pen PaleTurquoise { get { return new Pen(Color.PaleTurquoise); } }

    /// <summary>
    /// Gets the pale violet red <see cref="Pen"/>.
    /// </summary>
    public static Pen PaleVioletRed { get { return new Pen(Color.PaleVioletRed); } }

    /// <summary>
    /// Gets the papaya whip <see cref="Pen"/>.
    /// </summary>
    public static Pen PapayaWhip { get { return new Pen(Color.PapayaWhip); } }

    /// <summary>
    /// Gets the peach puff <see cref="Pen"/>.
    /// </summary>
    public static Pen PeachPuff { get { return new Pen(Color.PeachPuff); } }

    /// <summary>
    /// Gets the Peru <see cref="Pen"/>.
    /// </summary>
    public static Pen Peru { get { return new Pen(Color.Peru); } }

    /// <summary>
    /// Gets the pink <see cref="Pen"/>.
    /// </summary>
    public static Pen Pink { get { return new Pen(Color.Pink); } }

    /// <summary>
    /// Gets the plum <see cref="Pen"/>.
    /// </summary>
    public static Pen Plum { get { return new Pen(Color.Plum); } }

    /// <summary>
    /// Gets the powder blue <see cref="Pen"/>.
    /// </summary>
    public static Pen PowderBlue { get { return new Pen(Color.PowderBlue); } }

    /// <summary>
    /// Gets the purple <see cref="Pen"/>.
    /// </summary>
    public static Pen Purple { get { return new Pen(Color.Purple); } }

    /// <summary>
    /// Gets the red <see cref="Pen"/>.
    /// </summary>
    public static Pen Red { get { return new Pen(Color.Red); } }

    /// <summary>
    /// Gets the rosy brown <see cref="Pen"/>.
    /// </summary>
    public static Pen RosyBrown { get { return new Pen(Color.RosyBrown); } }

    /// <summary>
    /// Gets the royal blue <see cref="Pen"/>.
    /// </summary>
    public static Pen RoyalBlue { get { return new Pen(Color.RoyalBlue); } }

    /// <summary>
    /// Gets the saddle brown <see cref="Pen"/>.
    /// </summary>
    public static Pen SaddleBrown { get { return new Pen(Color.SaddleBrown); } }

    /// <summary>
    /// Gets the salmon <see cref="Pen"/>.
    /// </summary>
    public static Pen Salmon { get { return new Pen(Color.Salmon); } }

    /// <summary>
    /// Gets the sandy brown <see cref="Pen"/>.
    /// </summary>
    public static Pen SandyBrown { get { return new Pen(Color.SandyBrown); } }

    /// <summary>
    /// Gets the scroll bar <see cref="Pen"/>.
    /// </summary>
    public static Pen ScrollBar { get { return new Pen(Color.ScrollBar); } }

    /// <summary>
    /// Gets the sea green <see cref="Pen"/>.
    /// </summary>
    public static Pen SeaGreen { get { return new Pen(Color.SeaGreen); } }

    /// <summary>
    /// Gets the seashell <see cref="Pen"/>.
    /// </summary>
    public static Pen SeaShell { get { return new Pen(Color.SeaShell); } }

    /// <summary>
    /// Gets the sienna <see cref="Pen"/>.
    /// </summary>
    public static Pen Sienna { get { return new Pen(Color.Sienna); } }

    /// <summary>
    /// Gets the silver <see cref="Pen"/>.
    /// </summary>
    public static Pen Silver { get { return new Pen(Color.Silver); } }

    /// <summary>
    /// Gets the sky blue <see cref="Pen"/>.
    /// </summary>
    public static Pen SkyBlue { get { return new Pen(Color.SkyBlue); } }

    /// <summary>
    /// Gets the slate blue <see cref="Pen"/>.
    /// </summary>
    public static Pen SlateBlue { get { return new Pen(Color.SlateBlue); } }

    /// <summary>
    /// Gets the slate gray <see cref="Pen"/>.
    /// </summary>
    public static Pen SlateGray { get { return new Pen(Color.SlateGray); } }

    /// <summary>
    /// Gets the snow <see cref="Pen"/>.
    /// </summary>
    public static Pen Snow { get { return new Pen(Color.Snow); } }

    /// <summary>
    /// Gets the spring green <see cref="Pen"/>.
    /// </summary>
    public static Pen SpringGreen { get { return new Pen(Color.SpringGreen); } }

    /// <summary>
    /// Gets the steel blue <see cref="Pen"/>.
    /// </summary>
    public static Pen SteelBlue { get { return new Pen(Color.SteelBlue); } }

    /// <summary>
    /// Gets the tan <see cref="Pen"/>.
    /// </summary>
    public static Pen Tan { get { return new Pen(Color.Tan); } }

    /// <summary>
    /// Gets the teal <see cref="Pen"/>.
    /// </summary>
    public static Pen Teal { get { return new Pen(Color.Teal); } }

    /// <summary>
    /// Gets the thistle <see cref="Pen"/>.
    /// </summary>
    public static Pen Thistle { get { return new Pen(Color.Thistle); } }

    /// <summary>
    /// Gets the tomato <see cref="Pen"/>.
    /// </summary>
    public static Pen Tomato { get { return new Pen(Color.Tomato); } }

    /// <summary>
    /// Gets the transparent <see cref="Pen"/>.
    /// </summary>
    public static Pen Transparent { get { return new Pen(Color.Transparent); } }

    /// <summary>
    /// Gets the turquoise <see cref="Pen"/>.
    /// </summary>
    public static Pen Turquoise { get { return new Pen(Color.Turquoise); } }

    /// <summary>
    /// Gets the violet <see cref="Pen"/>.
    /// </summary>
    public static Pen Violet { get { return new Pen(Color.Violet); } }

    /// <summary>
    /// Gets the wheat <see cref="Pen"/>.
    /// </summary>
    public static Pen Wheat { get { return new Pen(Color.Wheat); } }

    /// <summary>
    /// Gets the white <see cref="Pen"/>.
    /// </summary>
    public static Pen White { get { return new Pen(Color.White); } }

    /// <summary>
    /// Gets the white smoke <see cref="Pen"/>.
    /// </summary>
    public static Pen WhiteSmoke { get { return new Pen(Color.WhiteSmoke); } }

    /// <summary>
    /// Gets the window <see cref="Pen"/>.
    /// </summary>
    public static Pen Window { get { return new Pen(Color.Window); } }

    /// <summary>
    /// Gets the window frame <see cref="Pen"/>.
    /// </summary>
    public static Pen WindowFrame { get { return new Pen(Color.WindowFrame); } }

    /// <summary>
    /// Gets the window text <see cref="Pen"/>.
    /// </summary>
    public static Pen WindowText { get { return new Pen(Color.WindowText); } }

    /// <summary>
    /// Gets the yellow <see cref="Pen"/>.
    /// </summary>
    public static Pen Yellow { get { return new Pen(Color.Yellow); } }

    /// <summary>
    /// Gets the yellow green <see cref="Pen"/>.
    /// </summary>
    public static Pen YellowGreen { get { return new Pen(Color.YellowGreen); } }
}
