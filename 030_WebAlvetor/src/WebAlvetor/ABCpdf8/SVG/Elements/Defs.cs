/*
 * Reads an SVG defs block whose children are parsed and kept for reference but never drawn, since
 * ToPDF is empty and the element is marked invisible.
 */
namespace WebAlvetor.ABCpdf8.SVG.Elements
{
    internal sealed class Defs : Container
    {

        AttributesLevel mLevel;

        public Defs(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            mVisible = false;
            Read();
        }

        public override void Read()
        {
            // The attribute level captured here is re-added during style reparsing so that
            // children resolve inherited attributes the same way.
            mLevel = mDoc.Attributes.ReadLevel(mReader);
            mDoc.ParseContent("defs", this, mElements);
            mDoc.Attributes.ReleaseLevel();
        }

        protected override void ReparseStyleInternal(InheritedAttributes inherited, ReparsedStyles oldStyles)
        {
            if (mLevel != null) inherited.AddLevel(mLevel);

            base.ReparseStyleInternal(inherited, oldStyles);
            if (mLevel != null) inherited.ReleaseLevel();
        }

        public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            //skip rendering
        }

    }
}
