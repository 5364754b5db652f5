using System.Security.Permissions;
using System.Security;
namespace WebAlvetor.ImageGlue8
{
    // Summary:
    //     Specifies a set of colors to use to create brushes, and encapsulates the default
    //     brush.
    public static class Brushes
    {
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is Alice blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is Alice blue.
        public static SolidBrush AliceBlue { get { return new SolidBrush(Color.AliceBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is antique white.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is antique white.
        public static SolidBrush AntiqueWhite { get { return new SolidBrush(Color.AntiqueWhite); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows work area color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows work area color.
        public static SolidBrush AppWorkspace { get { return new SolidBrush(Color.AppWorkspace); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is aqua.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is aqua.
        public static SolidBrush Aqua { get { return new SolidBrush(Color.Aqua); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is aquamarine.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is aquamarine.
        public static SolidBrush Aquamarine { get { return new SolidBrush(Color.Aquamarine); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is azure.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is azure.
        public static SolidBrush Azure { get { return new SolidBrush(Color.Azure); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is beige.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is beige.
        public static SolidBrush Beige { get { return new SolidBrush(Color.Beige); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is bisque.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is bisque.
        public static SolidBrush Bisque { get { return new SolidBrush(Color.Bisque); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is black.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is black.
        public static SolidBrush Black { get { return new SolidBrush(Color.Black); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is blanched almond.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is blanched almond.
        public static SolidBrush BlanchedAlmond { get { return new SolidBrush(Color.BlanchedAlmond); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is blue.
        public static SolidBrush Blue { get { return new SolidBrush(Color.Blue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is blue violet.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is blue violet.
        public static SolidBrush BlueViolet { get { return new SolidBrush(Color.BlueViolet); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is brown.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is brown.
        public static SolidBrush Brown { get { return new SolidBrush(Color.Brown); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is burlywood.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is burlywood.
        public static SolidBrush BurlyWood { get { return new SolidBrush(Color.BurlyWood); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is cadet blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is cadet blue.
        public static SolidBrush CadetBlue { get { return new SolidBrush(Color.CadetBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is chartreuse.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is chartreuse.
        public static SolidBrush Chartreuse { get { return new SolidBrush(Color.Chartreuse); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is chocolate.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is chocolate.
        public static SolidBrush Chocolate { get { return new SolidBrush(Color.Chocolate); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows control color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows control color.
        public static SolidBrush Control { get { return new SolidBrush(Color.Control); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows dark shadow color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows dark shadow color.
        public static SolidBrush ControlDark { get { return new SolidBrush(Color.ControlDark); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows dark shadow color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows dark shadow color.
        public static SolidBrush ControlDarkDark { get { return new SolidBrush(Color.ControlDarkDark); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows light color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows light color.
        public static SolidBrush ControlLight { get { return new SolidBrush(Color.ControlLight); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows highlight color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows highlight color.
        public static SolidBrush ControlLightLight { get { return new SolidBrush(Color.ControlLightLight); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows control text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows control text color.
        public static SolidBrush ControlText { get { return new SolidBrush(Color.ControlText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is coral.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is coral.
        public static SolidBrush Coral { get { return new SolidBrush(Color.Coral); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is cornflower blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is cornflower blue.
        public static SolidBrush CornflowerBlue { get { return new SolidBrush(Color.CornflowerBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is cornsilk.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is cornsilk.
        public static SolidBrush Cornsilk { get { return new SolidBrush(Color.Cornsilk); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is crimson.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is crimson.
        public static SolidBrush Crimson { get { return new SolidBrush(Color.Crimson); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is cyan.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is cyan.
        public static SolidBrush Cyan { get { return new SolidBrush(Color.Cyan); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark blue.
        public static SolidBrush DarkBlue { get { return new SolidBrush(Color.DarkBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark cyan.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark cyan.
        public static SolidBrush DarkCyan { get { return new SolidBrush(Color.DarkCyan); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark goldenrod.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark goldenrod.
        public static SolidBrush DarkGoldenrod { get { return new SolidBrush(Color.DarkGoldenrod); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark gray.
        public static SolidBrush DarkGray { get { return new SolidBrush(Color.DarkGray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark green.
        public static SolidBrush DarkGreen { get { return new SolidBrush(Color.DarkGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark khaki.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark khaki.
        public static SolidBrush DarkKhaki { get { return new SolidBrush(Color.DarkKhaki); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark magenta.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark magenta.
        public static SolidBrush DarkMagenta { get { return new SolidBrush(Color.DarkMagenta); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark olive green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark olive green.
        public static SolidBrush DarkOliveGreen { get { return new SolidBrush(Color.DarkOliveGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark orange.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark orange.
        public static SolidBrush DarkOrange { get { return new SolidBrush(Color.DarkOrange); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark orchid.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark orchid.
        public static SolidBrush DarkOrchid { get { return new SolidBrush(Color.DarkOrchid); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark red.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark red.
        public static SolidBrush DarkRed { get { return new SolidBrush(Color.DarkRed); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark salmon.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark salmon.
        public static SolidBrush DarkSalmon { get { return new SolidBrush(Color.DarkSalmon); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark sea green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark sea green.
        public static SolidBrush DarkSeaGreen { get { return new SolidBrush(Color.DarkSeaGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark slate blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark slate blue.
        public static SolidBrush DarkSlateBlue { get { return new SolidBrush(Color.DarkSlateBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark slate gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark slate gray.
        public static SolidBrush DarkSlateGray { get { return new SolidBrush(Color.DarkSlateGray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark turquoise.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark turquoise.
        public static SolidBrush DarkTurquoise { get { return new SolidBrush(Color.DarkTurquoise); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dark violet.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dark violet.
        public static SolidBrush DarkViolet { get { return new SolidBrush(Color.DarkViolet); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is deep pink.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is deep pink.
        public static SolidBrush DeepPink { get { return new SolidBrush(Color.DeepPink); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is deep sky blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is deep sky blue.
        public static SolidBrush DeepSkyBlue { get { return new SolidBrush(Color.DeepSkyBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows desktop color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows desktop color.
        public static SolidBrush Desktop { get { return new SolidBrush(Color.Desktop); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dim gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dim gray.
        public static SolidBrush DimGray { get { return new SolidBrush(Color.DimGray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is dodger blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is dodger blue.
        public static SolidBrush DodgerBlue { get { return new SolidBrush(Color.DodgerBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is firebrick.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is firebrick.
        public static SolidBrush Firebrick { get { return new SolidBrush(Color.Firebrick); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is floral white.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is floral white.
        public static SolidBrush FloralWhite { get { return new SolidBrush(Color.FloralWhite); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is forest green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is forest green.
        public static SolidBrush ForestGreen { get { return new SolidBrush(Color.ForestGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is fuchsia.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is fuchsia.
        public static SolidBrush Fuchsia { get { return new SolidBrush(Color.Fuchsia); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is gainsboro.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is gainsboro.
        public static SolidBrush Gainsboro { get { return new SolidBrush(Color.Gainsboro); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is ghost white.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is ghost white.
        public static SolidBrush GhostWhite { get { return new SolidBrush(Color.GhostWhite); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is gold.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is gold.
        public static SolidBrush Gold { get { return new SolidBrush(Color.Gold); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is goldenrod.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is goldenrod.
        public static SolidBrush Goldenrod { get { return new SolidBrush(Color.Goldenrod); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is gray.
        public static SolidBrush Gray { get { return new SolidBrush(Color.Gray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows grayed (disabled)
        //     text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows grayed (disabled)
        //     text color.
        public static SolidBrush GrayText { get { return new SolidBrush(Color.GrayText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is green.
        public static SolidBrush Green { get { return new SolidBrush(Color.Green); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is green yellow.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is green yellow.
        public static SolidBrush GreenYellow { get { return new SolidBrush(Color.GreenYellow); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows highlight color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows highlight color.
        public static SolidBrush Highlight { get { return new SolidBrush(Color.Highlight); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows highlight text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows highlight text
        //     color.
        public static SolidBrush HighlightText { get { return new SolidBrush(Color.HighlightText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is honeydew.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is honeydew.
        public static SolidBrush Honeydew { get { return new SolidBrush(Color.Honeydew); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is hot pink.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is hot pink.
        public static SolidBrush HotPink { get { return new SolidBrush(Color.HotPink); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows hot track color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows hot track color.
        public static SolidBrush HotTrack { get { return new SolidBrush(Color.HotTrack); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush the Windows inactive border color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object the Windows inactive border color.
        public static SolidBrush InactiveBorder { get { return new SolidBrush(Color.InactiveBorder); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows inactive caption
        //     color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows inactive caption
        //     color.
        public static SolidBrush InactiveCaption { get { return new SolidBrush(Color.InactiveCaption); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows inactive caption
        //     text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows inactive caption
        //     text color.
        public static SolidBrush InactiveCaptionText { get { return new SolidBrush(Color.InactiveCaptionText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is indian red.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is indian red.
        public static SolidBrush IndianRed { get { return new SolidBrush(Color.IndianRed); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is indigo.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is indigo.
        public static SolidBrush Indigo { get { return new SolidBrush(Color.Indigo); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows info color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows info color.
        public static SolidBrush Info { get { return new SolidBrush(Color.Info); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows info text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows info text color.
        public static SolidBrush InfoText { get { return new SolidBrush(Color.InfoText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is ivory.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is ivory.
        public static SolidBrush Ivory { get { return new SolidBrush(Color.Ivory); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is khaki.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is khaki.
        public static SolidBrush Khaki { get { return new SolidBrush(Color.Khaki); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is lavender.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is lavender.
        public static SolidBrush Lavender { get { return new SolidBrush(Color.Lavender); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is lavender blush.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is lavender blush.
        public static SolidBrush LavenderBlush { get { return new SolidBrush(Color.LavenderBlush); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is lawn green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is lawn green.
        public static SolidBrush LawnGreen { get { return new SolidBrush(Color.LawnGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is lemon chiffon.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is lemon chiffon.
        public static SolidBrush LemonChiffon { get { return new SolidBrush(Color.LemonChiffon); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light blue.
        public static SolidBrush LightBlue { get { return new SolidBrush(Color.LightBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light coral.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light coral.
        public static SolidBrush LightCoral { get { return new SolidBrush(Color.LightCoral); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light cyan.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light cyan.
        public static SolidBrush LightCyan { get { return new SolidBrush(Color.LightCyan); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light goldenrod yellow.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light goldenrod yellow.
        public static SolidBrush LightGoldenrodYellow { get { return new SolidBrush(Color.LightGoldenrodYellow); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light gray.
        public static SolidBrush LightGray { get { return new SolidBrush(Color.LightGray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light green.
        public static SolidBrush LightGreen { get { return new SolidBrush(Color.LightGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light pink.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light pink.
        public static SolidBrush LightPink { get { return new SolidBrush(Color.LightPink); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light salmon.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light salmon.
        public static SolidBrush LightSalmon { get { return new SolidBrush(Color.LightSalmon); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light sea green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light sea green.
        public static SolidBrush LightSeaGreen { get { return new SolidBrush(Color.LightSeaGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light sky blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light sky blue.
        public static SolidBrush LightSkyBlue { get { return new SolidBrush(Color.LightSkyBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light slate gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light slate gray.
        public static SolidBrush LightSlateGray { get { return new SolidBrush(Color.LightSlateGray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light steel blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light steel blue.
        public static SolidBrush LightSteelBlue { get { return new SolidBrush(Color.LightSteelBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is light yellow.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is light yellow.
        public static SolidBrush LightYellow { get { return new SolidBrush(Color.LightYellow); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is lime.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is lime.
        public static SolidBrush Lime { get { return new SolidBrush(Color.Lime); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is lime green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is lime green.
        public static SolidBrush LimeGreen { get { return new SolidBrush(Color.LimeGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is linen.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is linen.
        public static SolidBrush Linen { get { return new SolidBrush(Color.Linen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is magenta.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is magenta.
        public static SolidBrush Magenta { get { return new SolidBrush(Color.Magenta); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is maroon.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is maroon.
        public static SolidBrush Maroon { get { return new SolidBrush(Color.Maroon); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium aquamarine.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium aquamarine.
        public static SolidBrush MediumAquamarine { get { return new SolidBrush(Color.MediumAquamarine); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium blue.
        public static SolidBrush MediumBlue { get { return new SolidBrush(Color.MediumBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium orchid.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium orchid.
        public static SolidBrush MediumOrchid { get { return new SolidBrush(Color.MediumOrchid); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium purple.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium purple.
        public static SolidBrush MediumPurple { get { return new SolidBrush(Color.MediumPurple); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium sea green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium sea green.
        public static SolidBrush MediumSeaGreen { get { return new SolidBrush(Color.MediumSeaGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium slate blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium slate blue.
        public static SolidBrush MediumSlateBlue { get { return new SolidBrush(Color.MediumSlateBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium spring green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium spring green.
        public static SolidBrush MediumSpringGreen { get { return new SolidBrush(Color.MediumSpringGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium turquoise.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium turquoise.
        public static SolidBrush MediumTurquoise { get { return new SolidBrush(Color.MediumTurquoise); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is medium violet red.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is medium violet red.
        public static SolidBrush MediumVioletRed { get { return new SolidBrush(Color.MediumVioletRed); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows menu color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows menu color.
        public static SolidBrush Menu { get { return new SolidBrush(Color.Menu); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows menu text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows menu text color.
        public static SolidBrush MenuText { get { return new SolidBrush(Color.MenuText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is midnight blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is midnight blue.
        public static SolidBrush MidnightBlue { get { return new SolidBrush(Color.MidnightBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is mint cream.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is mint cream.
        public static SolidBrush MintCream { get { return new SolidBrush(Color.MintCream); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is misty rose.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is misty rose.
        public static SolidBrush MistyRose { get { return new SolidBrush(Color.MistyRose); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is moccasin.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is moccasin.
        public static SolidBrush Moccasin { get { return new SolidBrush(Color.Moccasin); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is navajo white.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is navajo white.
        public static SolidBrush NavajoWhite { get { return new SolidBrush(Color.NavajoWhite); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is navy.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is navy.
        public static SolidBrush Navy { get { return new SolidBrush(Color.Navy); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is old lace.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is old lace.
        public static SolidBrush OldLace { get { return new SolidBrush(Color.OldLace); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is olive.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is olive.
        public static SolidBrush Olive { get { return new SolidBrush(Color.Olive); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is olive drab.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is olive drab.
        public static SolidBrush OliveDrab { get { return new SolidBrush(Color.OliveDrab); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is orange.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is orange.
        public static SolidBrush Orange { get { return new SolidBrush(Color.Orange); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is orange red.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is orange red.
        public static SolidBrush OrangeRed { get { return new SolidBrush(Color.OrangeRed); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is orchid.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is orchid.
        public static SolidBrush Orchid { get { return new SolidBrush(Color.Orchid); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is pale goldenrod.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is pale goldenrod.
        public static SolidBrush PaleGoldenrod { get { return new SolidBrush(Color.PaleGoldenrod); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is pale green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is pale green.
        public static SolidBrush PaleGreen { get { return new SolidBrush(Color.PaleGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is pale turquoise.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is pale turquoise.
        public static SolidBrush PaleTurquoise { get { return new SolidBrush(Color.PaleTurquoise); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is pale violet red.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is pale violet red.
        public static SolidBrush PaleVioletRed { get { return new SolidBrush(Color.PaleVioletRed); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is papaya whip.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is papaya whip.
        public static SolidBrush PapayaWhip { get { return new SolidBrush(Color.PapayaWhip); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is peach puff.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is peach puff.
        public static SolidBrush PeachPuff { get { return new SolidBrush(Color.PeachPuff); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is peru.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is peru.
        public static SolidBrush Peru { get { return new SolidBrush(Color.Peru); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is pink.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is pink.
        public static SolidBrush Pink { get { return new SolidBrush(Color.Pink); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is plum.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is plum.
        public static SolidBrush Plum { get { return new SolidBrush(Color.Plum); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is powder blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is powder blue.
        public static SolidBrush PowderBlue { get { return new SolidBrush(Color.PowderBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is purple.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is purple.
        public static SolidBrush Purple { get { return new SolidBrush(Color.Purple); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is red.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is red.
        public static SolidBrush Red { get { return new SolidBrush(Color.Red); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is rosy brown.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is rosy brown.
        public static SolidBrush RosyBrown { get { return new SolidBrush(Color.RosyBrown); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is royal blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is royal blue.
        public static SolidBrush RoyalBlue { get { return new SolidBrush(Color.RoyalBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is saddle brown.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is saddle brown.
        public static SolidBrush SaddleBrown { get { return new SolidBrush(Color.SaddleBrown); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is salmon.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is salmon.
        public static SolidBrush Salmon { get { return new SolidBrush(Color.Salmon); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is sandy brown.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is sandy brown.
        public static SolidBrush SandyBrown { get { return new SolidBrush(Color.SandyBrown); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows scroll bar color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows scroll bar color.
        public static SolidBrush ScrollBar { get { return new SolidBrush(Color.ScrollBar); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is sea green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is sea green.
        public static SolidBrush SeaGreen { get { return new SolidBrush(Color.SeaGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is seashell.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is seashell.
        public static SolidBrush SeaShell { get { return new SolidBrush(Color.SeaShell); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is sienna.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is sienna.
        public static SolidBrush Sienna { get { return new SolidBrush(Color.Sienna); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is silver.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is silver.
        public static SolidBrush Silver { get { return new SolidBrush(Color.Silver); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is sky blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is sky blue.
        public static SolidBrush SkyBlue { get { return new SolidBrush(Color.SkyBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is slate blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is slate blue.
        public static SolidBrush SlateBlue { get { return new SolidBrush(Color.SlateBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is slate gray.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is slate gray.
        public static SolidBrush SlateGray { get { return new SolidBrush(Color.SlateGray); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is snow.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is snow.
        public static SolidBrush Snow { get { return new SolidBrush(Color.Snow); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is spring green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is spring green.
        public static SolidBrush SpringGreen { get { return new SolidBrush(Color.SpringGreen); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is steel blue.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is steel blue.
        public static SolidBrush SteelBlue { get { return new SolidBrush(Color.SteelBlue); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is tan.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is tan.
        public static SolidBrush Tan { get { return new SolidBrush(Color.Tan); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is teal.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is teal.
        public static SolidBrush Teal { get { return new SolidBrush(Color.Teal); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is thistle.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is thistle.
        public static SolidBrush Thistle { get { return new SolidBrush(Color.Thistle); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is tomato.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is tomato.
        public static SolidBrush Tomato { get { return new SolidBrush(Color.Tomato); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is transparent.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is transparent.
        public static SolidBrush Transparent { get { return new SolidBrush(Color.Transparent); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is turquoise.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is turquoise.
        public static SolidBrush Turquoise { get { return new SolidBrush(Color.Turquoise); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is violet.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is violet.
        public static SolidBrush Violet { get { return new SolidBrush(Color.Violet); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is wheat.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is wheat.
        public static SolidBrush Wheat { get { return new SolidBrush(Color.Wheat); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is white.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is white.
        public static SolidBrush White { get { return new SolidBrush(Color.White); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is white smoke.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is white smoke.
        public static SolidBrush WhiteSmoke { get { return new SolidBrush(Color.WhiteSmoke); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows window color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows window color.
        public static SolidBrush Window { get { return new SolidBrush(Color.Window); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows window frame color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows window frame color.
        public static SolidBrush WindowFrame { get { return new SolidBrush(Color.WindowFrame); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is the Windows window text color.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is the Windows window text color.
        public static SolidBrush WindowText { get { return new SolidBrush(Color.WindowText); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is yellow.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is yellow.
        public static SolidBrush Yellow { get { return new SolidBrush(Color.Yellow); } }
        //
        // Summary:
        //     Gets a System.Drawing.SolidBrush this color is yellow green.
        //
        // Returns:
        //     A System.Drawing.SolidBrush object this color is yellow green.
        public static SolidBrush YellowGreen { get { return new SolidBrush(Color.YellowGreen); } }
    }
}
