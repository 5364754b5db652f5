/*
 * Builds a markup string for one text run, has the document lay it out, writes the resulting
 * content to a content stream writer and grows the stored bounding box. MeasureAndFit drives the
 * flow: it sets the fill colour from the primary transform and the font size, calls
 * BuildTextMarkup (which reads GetLayoutMode, slantMode and ownerName), retries once with a
 * fallback font family, and then passes the returned bounds to ExpandBounds. ownerName stays null,
 * so no owner wrapper is written, unless LoadOwnerName or a subclass sets it first.
 */
using System;
using System.Text;

internal abstract class TextRunBase : ButtonEventController
{
    /// <summary>
    /// Any value of 0 or more adds a fixed attribute in BuildTextMarkup; a negative value leaves it
    /// out.
    /// </summary>
    protected int slantMode;
    /// <summary>
    /// When this is not null, BuildTextMarkup adds an opening piece before the markup and a closing
    /// piece after it.
    /// </summary>
    protected string ownerName;

    public TextRunBase(ElementBase2 parent, ButtonEventState state) : base(parent, state) {
    }

    public TextRunBase(DocumentContext2 context, ButtonEventState state) : base(context, state) {
    }

    protected int GetLayoutMode()
    {
        if (!GetActiveFlag())
            return 3;

        ButtonEventState state = (ButtonEventState)acsh;
        // The secondary transform counts only when the offset is missing or positive in points;
        // with an offset of 0 it is ignored.
        bool hasSecondary = state.SecondaryTransform != null && (state.PrimaryOffset == null || state.PrimaryOffset.ToPoints() > 0d);
        bool hasPrimary = state.PrimaryTransform != null;

        // Gives 0 for primary only, 1 for secondary only and 2 for both. It gives 3 when the run
        // is inactive or when neither transform counts.
        if (hasPrimary && !hasSecondary)
            return 0;
        if (!hasPrimary && hasSecondary)
            return 1;
        if (hasPrimary && hasSecondary)
            return 2;
        return 3;
    } // !GetLayoutMode

    protected string BuildTextMarkup(RenderSettings2 elem, string text)
    {
        StringBuilder tmpSpCbb = new StringBuilder();
        if (ownerName != null)
            tmpSpCbb.Append( StringTable.adwg(1990285356)).Append(ownerName).Append( StringTable.adwg(1990285372));

        tmpSpCbb.Append( StringTable.adwg(1990285382)).Append(elem.FontFamily)
            .Append( StringTable.adwg(1990285394));
        // The same pattern is tested against both the font family and the text, and a match in
        // either adds the attribute.
        if (System.Text.RegularExpressions.Regex.IsMatch(elem.FontFamily, StringTable.adwg(1990285403))
          || System.Text.RegularExpressions.Regex.IsMatch(text, StringTable.adwg(1990285403))
          )
            tmpSpCbb.Append( StringTable.adwg(1990285425));
        if (slantMode >= 0)
            tmpSpCbb.Append( StringTable.adwg(1990285464));
        // Math.Round rounds halves to even by default, so 10.5 becomes 10 and 11.5 becomes 12.
        tmpSpCbb.Append( StringTable.adwg(1990285482)).Append(((int)System.Math.Round(elem.Size )).ToString());
        if (elem.Language != null && elem.Language != StringTable.adwg(1990518097))
            tmpSpCbb.Append( StringTable.adwg(1990285498)).Append(elem.Language).Append('"');

        tmpSpCbb.Append( StringTable.adwg(1990285526)).Append(GetLayoutMode());
        // A weight of 400 is left out, and any other weight is written.
        if (elem.Weight != 400)
            tmpSpCbb.Append( StringTable.adwg(1990285549)).Append(elem.Weight).Append('"');

        tmpSpCbb.Append( StringTable.adwg(1990285562));
        if (elem.Italic)
            tmpSpCbb.Append( StringTable.adwg(1990287151));
        if (elem.Underline)
            tmpSpCbb.Append( StringTable.adwg(1990287175));

        tmpSpCbb.Append('>');

        if (elem.Offsets == null)
            tmpSpCbb.Append( ((string) text.Clone()).Replace( StringTable.adwg(1990514570), StringTable.adwg(1990287196)));
        else {
            string res = string.Empty;
            double kern = 0.0;

            // When the text is longer than the offsets array, the last offset is reused. For
            // offsets [1.5, 2] and text "abc", the kerns are 1.5, 2 and 2, and each is written
            // negated.
            for (int j = 0; j < text.Length; j++) {
                if (j < elem.Offsets.Length)
                    kern = elem.Offsets[j];

                string escapedText = text.Substring(j, 1).Replace( StringTable.adwg(1990514570), StringTable.adwg(1990287196));
                // A new NumberFormatInfo is used, so the decimal separator does not follow the
                // current culture.
                res += StringTable.adwg(1990287201) + ((-kern).ToString(new System.Globalization.NumberFormatInfo { NumberDecimalDigits = 3 })) + StringTable.adwg(1990287226) + escapedText + StringTable.adwg(1990287235);
            }
            tmpSpCbb.Append(res);
        }
        tmpSpCbb.Append( StringTable.adwg(1990287261));
        
        if (ownerName != null)
            tmpSpCbb.Append( StringTable.adwg(1990287267));

        return tmpSpCbb.ToString();
    } // !BuildTextMarkup

    /// <summary>
    /// Rebuilds the bounding box to take in the bounds given as a rectangle string in <c>rectglyphBound</c>.
    /// </summary>
    protected void ExpandBounds(string rectglyphBound)
    {
        if (rectglyphBound != null) {
            Rectangle2 rec2Bound = new Rectangle2();
            rec2Bound.amzj = rectglyphBound;
            // Forms the union with the current bounds by keeping the smaller amzl and amzm and the
            // larger amzn and amzk. For example, an existing amzl of 5 and a new one of 10 keeps
            // 5.
            if (acsg != null) {
                if (rec2Bound.amzl > acsg.amzl )
                    rec2Bound.amzl = acsg.amzl ;
                if (rec2Bound.amzn < acsg.amzn)
                    rec2Bound.amzn = acsg.amzn ;
                if (rec2Bound.amzm > acsg.amzm)
                    rec2Bound.amzm = acsg.amzm ;
                if (rec2Bound.amzk < acsg.amzk )
                    rec2Bound.amzk = acsg.amzk ;
            }

            // On the first call acsg is null, so the parsed rectangle is used as it is.
            acsg = rec2Bound;
        }
    } // !ExpandBounds

    /// <summary>
    /// Lays out the text of <c>binding</c> in the document and writes the result to <c>writer</c>.
    /// </summary>
    protected void MeasureAndFit(ContentStreamWriter writer, NamedBinding binding)
    {
        Document3 doc = writer.GetDocument();
        ButtonEventState state = (ButtonEventState)acsh;

        if (state.PrimaryTransform != null) {
            double[] components = state.PrimaryTransform.afqy();
            // Three components select Rgb and four select Cmyk. Any other count throws, and a
            // missing primary transform sets a fixed string instead.
            if (components.Length == 3) {
                doc.anrs.anqo = ElementFlags2.Rgb;
                doc.anrs.__n413136891ed99fa9d9f7eceb(components[0], components[1], components[2]);
            } else if (components.Length == 4) {
                doc.anrs.anqo = ElementFlags2.Cmyk;
                doc.anrs.__n413136891ed99fa9d9f7eceb(components[0], components[1], components[2], components[3]);
            } else
                throw new InvalidOperationException(StringTable.adwg(1990287286));
        } else
            doc.anrs.anqd = StringTable.adwg(1990286080);

        RenderSettings2 settings = binding.GetValue();
        doc.anrx.amyi = settings.Size;

        string savedState = doc.anrt.anow;
        double savedLimit = doc.anru.amzn;
        // The limit is lifted to double.MaxValue only for the layout call and is restored right
        // after it.
        doc.anru.amzn = double.MaxValue;
        doc.anrt.anow = savedState;

        string markup = BuildTextMarkup(settings, binding.GetKey());
        int id = doc.__ncec822a1f8eadcb29dcf4124(markup);

        savedState = doc.anrt.anow;
        doc.anru.amzn = savedLimit;
        doc.anrt.anow = savedState;

        // A result of 0 triggers one retry. Before it, the font family on the settings object is
        // replaced with a fallback.
        if (id == 0) {
            settings.FontFamily = acrw.wae().vbv();
            markup = BuildTextMarkup(settings, binding.GetKey());
            id = doc.__ncec822a1f8eadcb29dcf4124(markup);
        }

        // Only a positive id writes content and widens the bounds. Otherwise nothing is written
        // and acsg is unchanged.
        if (id > 0) {
            ExpandBounds(doc.__n76126fbaae91aded22f5007c(id, StringTable.adwg(1990502044)));
            string content = doc.__n76126fbaae91aded22f5007c(id, StringTable.adwg(1990467879));
            writer.Append2(content);
            doc.__n039cc3082ed3eba64d31e107(doc.anrm, StringTable.adwg(1990287318), id);
        }
    } // !MeasureAndFit

    /// <summary>
    /// Takes the owner name from the nearest container in the hierarchy.
    /// </summary>
    protected void LoadOwnerName()
    {
        // Stops at the nearest ContainerElement5 ancestor. If there is none, ownerName keeps its
        // previous value.
        for (ElementBase2 p = GetParent(); p != null; p = p.GetParent())
            if (p is ContainerElement5) {
                ownerName = ((ContainerElement5) p).GetAttributeValue();
                return;
            }
    } // !LoadOwnerName
} // !TextRunBase
