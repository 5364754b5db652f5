namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Supplies a complete set of named, predefined brushes.
    /// </summary>
    public static class Brushes
    {
        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.AliceBlue.
        /// </summary>
        public static SolidBrush AliceBlue => new SolidBrush(Color.AliceBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.AntiqueWhite.
        /// </summary>
        public static SolidBrush AntiqueWhite => new SolidBrush(Color.AntiqueWhite);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.AppWorkspace.
        /// </summary>
        public static SolidBrush AppWorkspace => new SolidBrush(Color.AppWorkspace);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Aqua.
        /// </summary>
        public static SolidBrush Aqua => new SolidBrush(Color.Aqua);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Aquamarine.
        /// </summary>
        public static SolidBrush Aquamarine => new SolidBrush(Color.Aquamarine);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Azure.
        /// </summary>
        public static SolidBrush Azure => new SolidBrush(Color.Azure);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Beige.
        /// </summary>
        public static SolidBrush Beige => new SolidBrush(Color.Beige);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Bisque.
        /// </summary>
        public static SolidBrush Bisque => new SolidBrush(Color.Bisque);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Black.
        /// </summary>
        public static SolidBrush Black => new SolidBrush(Color.Black);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.BlanchedAlmond.
        /// </summary>
        public static SolidBrush BlanchedAlmond => new SolidBrush(Color.BlanchedAlmond);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Blue.
        /// </summary>
        public static SolidBrush Blue => new SolidBrush(Color.Blue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.BlueViolet.
        /// </summary>
        public static SolidBrush BlueViolet => new SolidBrush(Color.BlueViolet);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Brown.
        /// </summary>
        public static SolidBrush Brown => new SolidBrush(Color.Brown);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.BurlyWood.
        /// </summary>
        public static SolidBrush BurlyWood => new SolidBrush(Color.BurlyWood);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.CadetBlue.
        /// </summary>
        public static SolidBrush CadetBlue => new SolidBrush(Color.CadetBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Chartreuse.
        /// </summary>
        public static SolidBrush Chartreuse => new SolidBrush(Color.Chartreuse);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Chocolate.
        /// </summary>
        public static SolidBrush Chocolate => new SolidBrush(Color.Chocolate);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Control.
        /// </summary>
        public static SolidBrush Control => new SolidBrush(Color.Control);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ControlDark.
        /// </summary>
        public static SolidBrush ControlDark => new SolidBrush(Color.ControlDark);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ControlDarkDark.
        /// </summary>
        public static SolidBrush ControlDarkDark => new SolidBrush(Color.ControlDarkDark);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ControlLight.
        /// </summary>
        public static SolidBrush ControlLight => new SolidBrush(Color.ControlLight);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ControlLightLight.
        /// </summary>
        public static SolidBrush ControlLightLight => new SolidBrush(Color.ControlLightLight);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ControlText.
        /// </summary>
        public static SolidBrush ControlText => new SolidBrush(Color.ControlText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Coral.
        /// </summary>
        public static SolidBrush Coral => new SolidBrush(Color.Coral);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.CornflowerBlue.
        /// </summary>
        public static SolidBrush CornflowerBlue => new SolidBrush(Color.CornflowerBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Cornsilk.
        /// </summary>
        public static SolidBrush Cornsilk => new SolidBrush(Color.Cornsilk);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Crimson.
        /// </summary>
        public static SolidBrush Crimson => new SolidBrush(Color.Crimson);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Cyan.
        /// </summary>
        public static SolidBrush Cyan => new SolidBrush(Color.Cyan);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkBlue.
        /// </summary>
        public static SolidBrush DarkBlue => new SolidBrush(Color.DarkBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkCyan.
        /// </summary>
        public static SolidBrush DarkCyan => new SolidBrush(Color.DarkCyan);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkGoldenrod.
        /// </summary>
        public static SolidBrush DarkGoldenrod => new SolidBrush(Color.DarkGoldenrod);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkGray.
        /// </summary>
        public static SolidBrush DarkGray => new SolidBrush(Color.DarkGray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkGreen.
        /// </summary>
        public static SolidBrush DarkGreen => new SolidBrush(Color.DarkGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkKhaki.
        /// </summary>
        public static SolidBrush DarkKhaki => new SolidBrush(Color.DarkKhaki);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkMagenta.
        /// </summary>
        public static SolidBrush DarkMagenta => new SolidBrush(Color.DarkMagenta);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkOliveGreen.
        /// </summary>
        public static SolidBrush DarkOliveGreen => new SolidBrush(Color.DarkOliveGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkOrange.
        /// </summary>
        public static SolidBrush DarkOrange => new SolidBrush(Color.DarkOrange);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkOrchid.
        /// </summary>
        public static SolidBrush DarkOrchid => new SolidBrush(Color.DarkOrchid);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkRed.
        /// </summary>
        public static SolidBrush DarkRed => new SolidBrush(Color.DarkRed);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkSalmon.
        /// </summary>
        public static SolidBrush DarkSalmon => new SolidBrush(Color.DarkSalmon);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkSeaGreen.
        /// </summary>
        public static SolidBrush DarkSeaGreen => new SolidBrush(Color.DarkSeaGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkSlateBlue.
        /// </summary>
        public static SolidBrush DarkSlateBlue => new SolidBrush(Color.DarkSlateBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkSlateGray.
        /// </summary>
        public static SolidBrush DarkSlateGray => new SolidBrush(Color.DarkSlateGray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkTurquoise.
        /// </summary>
        public static SolidBrush DarkTurquoise => new SolidBrush(Color.DarkTurquoise);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DarkViolet.
        /// </summary>
        public static SolidBrush DarkViolet => new SolidBrush(Color.DarkViolet);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DeepPink.
        /// </summary>
        public static SolidBrush DeepPink => new SolidBrush(Color.DeepPink);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DeepSkyBlue.
        /// </summary>
        public static SolidBrush DeepSkyBlue => new SolidBrush(Color.DeepSkyBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Desktop.
        /// </summary>
        public static SolidBrush Desktop => new SolidBrush(Color.Desktop);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DimGray.
        /// </summary>
        public static SolidBrush DimGray => new SolidBrush(Color.DimGray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.DodgerBlue.
        /// </summary>
        public static SolidBrush DodgerBlue => new SolidBrush(Color.DodgerBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Firebrick.
        /// </summary>
        public static SolidBrush Firebrick => new SolidBrush(Color.Firebrick);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.FloralWhite.
        /// </summary>
        public static SolidBrush FloralWhite => new SolidBrush(Color.FloralWhite);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ForestGreen.
        /// </summary>
        public static SolidBrush ForestGreen => new SolidBrush(Color.ForestGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Fuchsia.
        /// </summary>
        public static SolidBrush Fuchsia => new SolidBrush(Color.Fuchsia);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Gainsboro.
        /// </summary>
        public static SolidBrush Gainsboro => new SolidBrush(Color.Gainsboro);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.GhostWhite.
        /// </summary>
        public static SolidBrush GhostWhite => new SolidBrush(Color.GhostWhite);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Gold.
        /// </summary>
        public static SolidBrush Gold => new SolidBrush(Color.Gold);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Goldenrod.
        /// </summary>
        public static SolidBrush Goldenrod => new SolidBrush(Color.Goldenrod);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Gray.
        /// </summary>
        public static SolidBrush Gray => new SolidBrush(Color.Gray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.GrayText.
        /// </summary>
        public static SolidBrush GrayText => new SolidBrush(Color.GrayText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Green.
        /// </summary>
        public static SolidBrush Green => new SolidBrush(Color.Green);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.GreenYellow.
        /// </summary>
        public static SolidBrush GreenYellow => new SolidBrush(Color.GreenYellow);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Highlight.
        /// </summary>
        public static SolidBrush Highlight => new SolidBrush(Color.Highlight);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.HighlightText.
        /// </summary>
        public static SolidBrush HighlightText => new SolidBrush(Color.HighlightText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Honeydew.
        /// </summary>
        public static SolidBrush Honeydew => new SolidBrush(Color.Honeydew);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.HotPink.
        /// </summary>
        public static SolidBrush HotPink => new SolidBrush(Color.HotPink);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.HotTrack.
        /// </summary>
        public static SolidBrush HotTrack => new SolidBrush(Color.HotTrack);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.InactiveBorder.
        /// </summary>
        public static SolidBrush InactiveBorder => new SolidBrush(Color.InactiveBorder);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.InactiveCaption.
        /// </summary>
        public static SolidBrush InactiveCaption => new SolidBrush(Color.InactiveCaption);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.InactiveCaptionText.
        /// </summary>
        public static SolidBrush InactiveCaptionText => new SolidBrush(Color.InactiveCaptionText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.IndianRed.
        /// </summary>
        public static SolidBrush IndianRed => new SolidBrush(Color.IndianRed);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Indigo.
        /// </summary>
        public static SolidBrush Indigo => new SolidBrush(Color.Indigo);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Info.
        /// </summary>
        public static SolidBrush Info => new SolidBrush(Color.Info);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.InfoText.
        /// </summary>
        public static SolidBrush InfoText => new SolidBrush(Color.InfoText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Ivory.
        /// </summary>
        public static SolidBrush Ivory => new SolidBrush(Color.Ivory);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Khaki.
        /// </summary>
        public static SolidBrush Khaki => new SolidBrush(Color.Khaki);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Lavender.
        /// </summary>
        public static SolidBrush Lavender => new SolidBrush(Color.Lavender);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LavenderBlush.
        /// </summary>
        public static SolidBrush LavenderBlush => new SolidBrush(Color.LavenderBlush);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LawnGreen.
        /// </summary>
        public static SolidBrush LawnGreen => new SolidBrush(Color.LawnGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LemonChiffon.
        /// </summary>
        public static SolidBrush LemonChiffon => new SolidBrush(Color.LemonChiffon);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightBlue.
        /// </summary>
        public static SolidBrush LightBlue => new SolidBrush(Color.LightBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightCoral.
        /// </summary>
        public static SolidBrush LightCoral => new SolidBrush(Color.LightCoral);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightCyan.
        /// </summary>
        public static SolidBrush LightCyan => new SolidBrush(Color.LightCyan);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightGoldenrodYellow.
        /// </summary>
        public static SolidBrush LightGoldenrodYellow => new SolidBrush(Color.LightGoldenrodYellow);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightGray.
        /// </summary>
        public static SolidBrush LightGray => new SolidBrush(Color.LightGray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightGreen.
        /// </summary>
        public static SolidBrush LightGreen => new SolidBrush(Color.LightGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightPink.
        /// </summary>
        public static SolidBrush LightPink => new SolidBrush(Color.LightPink);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightSalmon.
        /// </summary>
        public static SolidBrush LightSalmon => new SolidBrush(Color.LightSalmon);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightSeaGreen.
        /// </summary>
        public static SolidBrush LightSeaGreen => new SolidBrush(Color.LightSeaGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightSkyBlue.
        /// </summary>
        public static SolidBrush LightSkyBlue => new SolidBrush(Color.LightSkyBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightSlateGray.
        /// </summary>
        public static SolidBrush LightSlateGray => new SolidBrush(Color.LightSlateGray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightSteelBlue.
        /// </summary>
        public static SolidBrush LightSteelBlue => new SolidBrush(Color.LightSteelBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LightYellow.
        /// </summary>
        public static SolidBrush LightYellow => new SolidBrush(Color.LightYellow);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Lime.
        /// </summary>
        public static SolidBrush Lime => new SolidBrush(Color.Lime);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.LimeGreen.
        /// </summary>
        public static SolidBrush LimeGreen => new SolidBrush(Color.LimeGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Linen.
        /// </summary>
        public static SolidBrush Linen => new SolidBrush(Color.Linen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Magenta.
        /// </summary>
        public static SolidBrush Magenta => new SolidBrush(Color.Magenta);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Maroon.
        /// </summary>
        public static SolidBrush Maroon => new SolidBrush(Color.Maroon);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumAquamarine.
        /// </summary>
        public static SolidBrush MediumAquamarine => new SolidBrush(Color.MediumAquamarine);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumBlue.
        /// </summary>
        public static SolidBrush MediumBlue => new SolidBrush(Color.MediumBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumOrchid.
        /// </summary>
        public static SolidBrush MediumOrchid => new SolidBrush(Color.MediumOrchid);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumPurple.
        /// </summary>
        public static SolidBrush MediumPurple => new SolidBrush(Color.MediumPurple);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumSeaGreen.
        /// </summary>
        public static SolidBrush MediumSeaGreen => new SolidBrush(Color.MediumSeaGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumSlateBlue.
        /// </summary>
        public static SolidBrush MediumSlateBlue => new SolidBrush(Color.MediumSlateBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumSpringGreen.
        /// </summary>
        public static SolidBrush MediumSpringGreen => new SolidBrush(Color.MediumSpringGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumTurquoise.
        /// </summary>
        public static SolidBrush MediumTurquoise => new SolidBrush(Color.MediumTurquoise);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MediumVioletRed.
        /// </summary>
        public static SolidBrush MediumVioletRed => new SolidBrush(Color.MediumVioletRed);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Menu.
        /// </summary>
        public static SolidBrush Menu => new SolidBrush(Color.Menu);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MenuText.
        /// </summary>
        public static SolidBrush MenuText => new SolidBrush(Color.MenuText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MidnightBlue.
        /// </summary>
        public static SolidBrush MidnightBlue => new SolidBrush(Color.MidnightBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MintCream.
        /// </summary>
        public static SolidBrush MintCream => new SolidBrush(Color.MintCream);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.MistyRose.
        /// </summary>
        public static SolidBrush MistyRose => new SolidBrush(Color.MistyRose);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Moccasin.
        /// </summary>
        public static SolidBrush Moccasin => new SolidBrush(Color.Moccasin);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.NavajoWhite.
        /// </summary>
        public static SolidBrush NavajoWhite => new SolidBrush(Color.NavajoWhite);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Navy.
        /// </summary>
        public static SolidBrush Navy => new SolidBrush(Color.Navy);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.OldLace.
        /// </summary>
        public static SolidBrush OldLace => new SolidBrush(Color.OldLace);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Olive.
        /// </summary>
        public static SolidBrush Olive => new SolidBrush(Color.Olive);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.OliveDrab.
        /// </summary>
        public static SolidBrush OliveDrab => new SolidBrush(Color.OliveDrab);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Orange.
        /// </summary>
        public static SolidBrush Orange => new SolidBrush(Color.Orange);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.OrangeRed.
        /// </summary>
        public static SolidBrush OrangeRed => new SolidBrush(Color.OrangeRed);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Orchid.
        /// </summary>
        public static SolidBrush Orchid => new SolidBrush(Color.Orchid);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PaleGoldenrod.
        /// </summary>
        public static SolidBrush PaleGoldenrod => new SolidBrush(Color.PaleGoldenrod);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PaleGreen.
        /// </summary>
        public static SolidBrush PaleGreen => new SolidBrush(Color.PaleGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PaleTurquoise.
        /// </summary>
        public static SolidBrush PaleTurquoise => new SolidBrush(Color.PaleTurquoise);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PaleVioletRed.
        /// </summary>
        public static SolidBrush PaleVioletRed => new SolidBrush(Color.PaleVioletRed);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PapayaWhip.
        /// </summary>
        public static SolidBrush PapayaWhip => new SolidBrush(Color.PapayaWhip);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PeachPuff.
        /// </summary>
        public static SolidBrush PeachPuff => new SolidBrush(Color.PeachPuff);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Peru.
        /// </summary>
        public static SolidBrush Peru => new SolidBrush(Color.Peru);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Pink.
        /// </summary>
        public static SolidBrush Pink => new SolidBrush(Color.Pink);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Plum.
        /// </summary>
        public static SolidBrush Plum => new SolidBrush(Color.Plum);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.PowderBlue.
        /// </summary>
        public static SolidBrush PowderBlue => new SolidBrush(Color.PowderBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Purple.
        /// </summary>
        public static SolidBrush Purple => new SolidBrush(Color.Purple);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Red.
        /// </summary>
        public static SolidBrush Red => new SolidBrush(Color.Red);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.RosyBrown.
        /// </summary>
        public static SolidBrush RosyBrown => new SolidBrush(Color.RosyBrown);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.RoyalBlue.
        /// </summary>
        public static SolidBrush RoyalBlue => new SolidBrush(Color.RoyalBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SaddleBrown.
        /// </summary>
        public static SolidBrush SaddleBrown => new SolidBrush(Color.SaddleBrown);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Salmon.
        /// </summary>
        public static SolidBrush Salmon => new SolidBrush(Color.Salmon);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SandyBrown.
        /// </summary>
        public static SolidBrush SandyBrown => new SolidBrush(Color.SandyBrown);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.ScrollBar.
        /// </summary>
        public static SolidBrush ScrollBar => new SolidBrush(Color.ScrollBar);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SeaGreen.
        /// </summary>
        public static SolidBrush SeaGreen => new SolidBrush(Color.SeaGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SeaShell.
        /// </summary>
        public static SolidBrush SeaShell => new SolidBrush(Color.SeaShell);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Sienna.
        /// </summary>
        public static SolidBrush Sienna => new SolidBrush(Color.Sienna);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Silver.
        /// </summary>
        public static SolidBrush Silver => new SolidBrush(Color.Silver);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SkyBlue.
        /// </summary>
        public static SolidBrush SkyBlue => new SolidBrush(Color.SkyBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SlateBlue.
        /// </summary>
        public static SolidBrush SlateBlue => new SolidBrush(Color.SlateBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SlateGray.
        /// </summary>
        public static SolidBrush SlateGray => new SolidBrush(Color.SlateGray);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Snow.
        /// </summary>
        public static SolidBrush Snow => new SolidBrush(Color.Snow);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SpringGreen.
        /// </summary>
        public static SolidBrush SpringGreen => new SolidBrush(Color.SpringGreen);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.SteelBlue.
        /// </summary>
        public static SolidBrush SteelBlue => new SolidBrush(Color.SteelBlue);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Tan.
        /// </summary>
        public static SolidBrush Tan => new SolidBrush(Color.Tan);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Teal.
        /// </summary>
        public static SolidBrush Teal => new SolidBrush(Color.Teal);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Thistle.
        /// </summary>
        public static SolidBrush Thistle => new SolidBrush(Color.Thistle);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Tomato.
        /// </summary>
        public static SolidBrush Tomato => new SolidBrush(Color.Tomato);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Transparent.
        /// </summary>
        public static SolidBrush Transparent => new SolidBrush(Color.Transparent);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Turquoise.
        /// </summary>
        public static SolidBrush Turquoise => new SolidBrush(Color.Turquoise);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Violet.
        /// </summary>
        public static SolidBrush Violet => new SolidBrush(Color.Violet);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Wheat.
        /// </summary>
        public static SolidBrush Wheat => new SolidBrush(Color.Wheat);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.White.
        /// </summary>
        public static SolidBrush White => new SolidBrush(Color.White);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.WhiteSmoke.
        /// </summary>
        public static SolidBrush WhiteSmoke => new SolidBrush(Color.WhiteSmoke);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Window.
        /// </summary>
        public static SolidBrush Window => new SolidBrush(Color.Window);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.WindowFrame.
        /// </summary>
        public static SolidBrush WindowFrame => new SolidBrush(Color.WindowFrame);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.WindowText.
        /// </summary>
        public static SolidBrush WindowText => new SolidBrush(Color.WindowText);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.Yellow.
        /// </summary>
        public static SolidBrush Yellow => new SolidBrush(Color.Yellow);

        /// <summary>
        /// A predefined <see cref="SolidBrush"/> object whose <see cref="Brush.Color"/> property is System.Drawing.Color.YellowGreen.
        /// </summary>
        public static SolidBrush YellowGreen => new SolidBrush(Color.YellowGreen);
    }
}
