/*
 * Builds a text annotation whose appearance is a form drawn from the given text. The constructor
 * renders the appearance, fits the bounds to its proportions, attaches the caption, and sets a
 * name when the normalised text matches a fixed table. It then applies alignment and scale from
 * the style. BuildAppearance draws with fixed settings on the shared document and puts the
 * document's own settings back afterwards.
 */
using WebAlvetor.IG.Atoms;

internal sealed class PositionedText : Annotation3 {
    private ContentElement6 content;

    public PositionedText(Document3 document,Rectangle2 bounds,string text,ChildItem style):base(document,StringTable.adwg(1990454128)) {
        double scale;
        // scale is the ratio amzo/amzp of the rendered form's box, and bounds.amzo is set to keep
        // that ratio: a 200 by 50 box gives 4, so an amzp of 20 makes amzo 80.
        var appearance=BuildAppearance(document,text,style,out scale);
        bounds.amzo=bounds.amzp*scale;
        SetContent(new ContentElement6(GetAtomState().algq()));
        Content().spw(new RectangleElement((Atom)AtomList.jxz(bounds),this));
        Content().SetCaption(text);
        if (!string.IsNullOrEmpty(text)) {
            // The text is stripped of pattern matches and upper-cased, then looked up in a fixed
            // table; only an exact match sets a name.
            string key=System.Text.RegularExpressions.Regex.Replace(text,StringTable.adwg(1990454158),string.Empty);
            key=key.ToUpperInvariant();
            string name=null;
            if (key==StringTable.adwg(1990454160)) name=StringTable.adwg(1990453880);
            else if (key==StringTable.adwg(1990454183)) name=StringTable.adwg(1990453903);
            else if (key==StringTable.adwg(1990454205)) name=StringTable.adwg(1990453906);
            else if (key==StringTable.adwg(1990454216)) name=StringTable.adwg(1990453933);
            else if (key==StringTable.adwg(1990454262)) name=StringTable.adwg(1990453944);
            else if (key==StringTable.adwg(1990454235)) name=StringTable.adwg(1990453964);
            else if (key==StringTable.adwg(1990453774)) name=StringTable.adwg(1990453983);
            else if (key==StringTable.adwg(1990454266)) name=StringTable.adwg(1990453997);
            else if (key==StringTable.adwg(1990453788)) name=StringTable.adwg(1990454001);
            else if (key==StringTable.adwg(1990453805)) name=StringTable.adwg(1990453506);
            else if (key==StringTable.adwg(1990453828)) name=StringTable.adwg(1990453529);
            else if (key==StringTable.adwg(1990453846)) name=StringTable.adwg(1990453547);
            else if (key==StringTable.adwg(1990454186)) name=StringTable.adwg(1990453581);
            else if (key==StringTable.adwg(1990453864)) name=StringTable.adwg(1990453584);
            if (null!=name) Content().SetName2(name);
        }
        int alignment=style.ajgb();
        // Only alignment codes 1, 3 and 4 pass anqn to the content.
        if (1==alignment||3==alignment||4==alignment) Content().sqo(style.anqn);
        // Values below 255 become a fraction, e.g. 128 gives about 0.502; 255 and above set
        // nothing.
        if (255>style.anqm) Content().SetScale(style.anqm/255.0);
        Content().sqi(new ElementGroup4(Content(),default(InitMode)));
        Content().sqh().ghd(new PageElement2(appearance));
    }
    /// <summary>
    /// Used with a key and a resolver: the content wraps this object instead of a new atom state,
    /// and no appearance is built.
    /// </summary>
    internal PositionedText(ElementContextKey key, AtomResolver2 resolver):base(key,resolver){ SetContent(new ContentElement6(this)); }
    public ContentElement6 Content() { return content; }
    private void SetContent(ContentElement6 element) { content=element; }
    private FormXObject BuildAppearance(Document3 document, string text, ChildItem style, out double scale) {
        // Each value saved here is written back in finally, even when drawing throws.
        int savedIndex=document.anrm;
        RegionBounds region=document.anru.vme();
        string savedRegion=region.ukh();
        double savedRatio=document.anrp;
        string savedFont=document.anrs.anqd;
        int savedFontId = document.anrn;
        int savedSize = document.anro;
        double savedLimit=document.anrx.amyk;
        int savedAlpha=document.anrs.anqm;
        double savedX=document.anrx.amzc;
        double savedY=document.anrx.amzd;
        try {
            // Drawing goes into a ShapeAppearance made with 600 and 44, at size 28 and origin 0,0,
            // whatever the caller's settings.
            var shape=new ShapeAppearance(document,600,44);
            document.anrm=shape.GetIndex();
            region.uld(document.anrv.vme());
            document.anrs.anqd=style.anqd;
            document.anrn=document.__n12d4cee6cc0667431eee47f2(StringTable.adwg(1990504907));
            document.anro=28;
            document.anrx.amzc=0d;
            document.anrx.amzd=0d;
            document.anrt.anow=StringTable.adwg(1990453600);
            document.anrx.amyk=-1d;
            var id=document.__n23b63fcf7efacb182015cfdc(text);
            var textBounds = new Rectangle2(document.__n76126fbaae91aded22f5007c(id,StringTable.adwg(1990502044)));
            // The region is set from the measured text: 23 plus its amzo, e.g. 100 gives 123.
            region.uks(23+textBounds.amzo);
            document.anrp=1;
            document.__n2d1b751e7e3474f67eb4754e(10,10,true);
            // Integer division rounds anqm to about a tenth, e.g. 255 becomes 26.
            document.anrs.anqm=(document.anrs.anqm+5)/10;
            document.__nfd64071107f799a22e065eaf(10,10);
            // The form takes the document's current box, and scale is computed from that same box.
            var form=shape.BuildImage(); form.BoundingBox=document.anru; scale=document.anru.amzo/document.anru.amzp;
            return form;
        } finally {
            // Restore settings
            document.anrm=savedIndex;
            region.uki(savedRegion);
            document.anrp=savedRatio;
            document.anrs.anqd=savedFont;
            document.anro=savedSize;
            document.anrn=savedFontId;
            document.anrx.amyk=savedLimit;
            document.anrs.anqm=savedAlpha;
            document.anrx.amzc=savedX;
            document.anrx.amzd=savedY;
        }
    }
}
