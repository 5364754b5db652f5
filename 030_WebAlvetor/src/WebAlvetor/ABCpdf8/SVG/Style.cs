using WebAlvetor.ABCpdf8.SVG.Attributes;
using WebAlvetor.ABCpdf8.SVG.Elements;

namespace WebAlvetor.ABCpdf8.SVG {
   ///<summary>
   /// A collection of all style objects we may be interested in.
   ///</summary>
   internal sealed class Style {
      /// <summary>
      /// Left null or unchanged when the parse calls do not set it; SetFillStyle then sends only
      /// what is set.
      /// </summary>
      public string FillRule;
      public ColorAttribute Fill;
      public double FillOpacity;
      private double DefaultOpacity = 1.0;

      ///<summary>
      /// Creates a new Style with the styles from the passed
      /// graphics object.
      ///</summary>
      public Style(Graphics parent) {
         this.FillOpacity = this.DefaultOpacity;

         // FillOpacity is set to the default first, so the parse may overwrite it but otherwise
         // leaves 1.0 in place.
         Graphics.ReparsedStyles.ParseFillStyles(parent, ref this.Fill, ref this.FillOpacity, ref this.FillRule);
      }
      ///<summary>
      /// Creates a new Style with no styles set.
      ///</summary>
      public Style(InheritableAttributes attributes) {
         this.FillOpacity = this.DefaultOpacity;
      }

      public void ReparseStyle(Graphics parent, InheritedAttributes inherited, Style oldStyles) {
         // Values this element does not set are taken from oldStyles, with DefaultOpacity as the
         // last resort for opacity.
         Graphics.ReparsedStyles.ReparseFillStyles(parent, inherited, ref this.Fill, ref this.FillOpacity, ref this.FillRule, oldStyles.Fill, oldStyles.FillOpacity, oldStyles.FillRule,
            this.DefaultOpacity);
      }

      ///<summary>
      /// Applies the style to the passed graphics object.
      ///</summary>
      public void SetFillStyle(PDFContent content) {
         // A null Fill leaves the content's current fill colour unchanged.
         if (this.Fill != null) {
            content.SetRGBNonStrokeColor( this.Fill.Red, this.Fill.Green, this.Fill.Blue);
         }
         // A negative opacity skips setting alpha, so the content keeps its current alpha.
         if (this.FillOpacity >= 0.0) {
            content.SetNonStrokeAlpha(this.FillOpacity );
         }
      }
   }
}
