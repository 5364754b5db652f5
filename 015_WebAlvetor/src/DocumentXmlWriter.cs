/*
 * Wraps one TypedRecord, built from the context in the constructor, and answers the base
 * resource's queries for bounds, font identifier, root session and rendered or formatted glyphs
 * from it. Every glyph request passes CreateSession as the factory, so each glyph the record
 * builds is a GlyphElement tied to this writer. WriteToXml reads those same accessors and emits a
 * fixed nested XML tree below the given parent. Disposing through SetIsDirty(true) releases the
 * record, and the members that read it must not be called after that.
 */
using System;
using System.Xml;

/// <summary>
/// Writes a resource's record and its layout as XML.
/// </summary>
/// <typeparam name="T0">The builder type.</typeparam>
/// <typeparam name="T1">The record type.</typeparam>
sealed class DocumentXmlWriter<T0, T1> : XmlBackedResource<T0, T1> where T0 : Codecs.Builder<T0, T1>, new() {

  #region Private Data

  /// <summary>
  /// Set in the constructor and disposed and nulled in SetIsDirty. Almost every override reads it,
  /// so those calls throw NullReferenceException once disposal has run.
  /// </summary>
  TypedRecord<T0, T1> record;

  #endregion // Private Data

  // Constructor.
  public DocumentXmlWriter(DocumentContext<T0, T1> context, XmlDocument xmlDocument, uint identifier) {
    // The record takes three values obtained from the context plus the caller's identifier; that
    // identifier is not stored anywhere else on this object.
    record = new TypedRecord<T0, T1>(context.mdi(), context.mdo().uhl(), identifier, context.mdv());
    document = xmlDocument;
    adfl = context;
    // This must follow the record assignment because it reads record.qfm, the same value
    // GetFontIdentifier later returns.
    aemk(record.qfm);
  }

  // Overrides.

  // Dispose.
  protected override void SetIsDirty(bool disposing) {
    // The null check and the reset to null mean a second disposing call does not dispose the
    // record again. The base class is called last, whether or not disposing is true.
    if (disposing && record != null) { record.Dispose(); record = null; }
    base.SetIsDirty(disposing);
  }

  /// <summary>
  /// Only the context is used, and the name argument has no effect. Each call returns a new
  /// GlyphElement bound to this writer, which the record receives through the GlyphFactory
  /// delegates below.
  /// </summary>
  IDrawSession CreateSession(ElementContext context, string name) {
    return new GlyphElement<T0, T1>(this, context);
  }

  /// <summary>
  /// ElementCache resolves the lookup key and the style for this resource and field. The record
  /// then formats with that style, passed by read-only reference, and creates any glyph it needs
  /// through CreateSession.
  /// </summary>
  public string GetFormatted(CachedResource resource, Codecs.RecordField field) {
    Codecs.RecordDefs.RecordStyle style;
    string key = ElementCache.qgj(resource, field, out style);
    return record.aflf(resource, key, in style, new CallbackHelpers.GlyphFactory(CreateSession));
  }

  /// <summary>
  /// Only the hpl member of the field value reaches the record, together with the invoker and the
  /// same CreateSession factory.
  /// </summary>
  public override string CreateRenderedGlyph(NativeInvoker2 invoker, in FieldSpec.FieldValue value) {
    return record.aflh(value.hpl, invoker, new CallbackHelpers.GlyphFactory(CreateSession));
  }

  public override void __n5f7a7cb9563dfbe8446072b7(string value) {
    record.qgi(value);
  }

  /// <summary>
  /// Any exception while building is caught and reported as false. True means every step below
  /// completed.
  /// </summary>
  public override bool WriteToXml(XmlElement parent) {
    try {
      XmlBuilder builder = new XmlBuilder(null);
      // The header bounds are left, top, right plus one, and bottom, followed by an offset
      // computed from the font identifier. For example, a right bound of 99 is written as 100.
      XmlElement header = XmlWriterHelper.WriteHeaderWithBody(builder, document, parent, XmlWriterHelper.FormatBounds(GetBoundsLeft(), __ndef873423611b706daadf844(), GetBoundsRight() + 1d, GetBoundsBottom(), XmlWriterHelper.ComputeOffset(record.qfm)));
      XmlElement body = XmlWriterHelper.WriteOptionalElement(builder, document, header, false);
      // The nesting that follows is body, then group, then frame. Frame holds the size, settings
      // and content children.
      XmlElement group = builder.pst(document, body, builder.pss(StringTable.adwg(1990324482), (string)null, StringTable.adwg(1990327340)));

      // All four frame attributes take the same string-table value.
      XmlElement frame = builder.psv(document, group, builder.pss(StringTable.adwg(1990324498), (string)null, StringTable.adwg(1990324514)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990324599), StringTable.adwg(1990523847)),
        builder.pss(StringTable.adwg(1990324603), StringTable.adwg(1990523847)),
        builder.pss(StringTable.adwg(1990324623), StringTable.adwg(1990523847)),
        builder.pss(StringTable.adwg(1990324627), StringTable.adwg(1990523847)) });
      // Right and bottom each pass through MathUtil.vre before being formatted. The transform
      // below repeats the same pair, so both places always show equal text.
      builder.psv(document, frame, builder.pss(StringTable.adwg(1990324647), (string)null, StringTable.adwg(1990324514)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990324663), NumberText.FormatNumber((double)MathUtil.vre(GetBoundsRight()))),
        builder.pss(StringTable.adwg(1990324664), NumberText.FormatNumber((double)MathUtil.vre(GetBoundsBottom()))) });
      builder.psv(document, frame, builder.pss(StringTable.adwg(1990324673), (string)null, StringTable.adwg(1990324514)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990524229), StringTable.adwg(1990523847)),
        builder.pss(StringTable.adwg(1990467416), StringTable.adwg(1990523847)),
        builder.pss(StringTable.adwg(1990518263), StringTable.adwg(1990523847)),
        builder.pss(StringTable.adwg(1990520743), StringTable.adwg(1990523847)) });
      // The record name fills two attributes here, and the root index comes from the root
      // GlyphElement.
      builder.psv(document, frame, builder.pss(StringTable.adwg(1990324703), (string)null, StringTable.adwg(1990324514)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990214865), NumberText.FormatNumber(GetRootIndex()), (string)null),
        builder.pss(StringTable.adwg(1990514732), GetRecordName(), (string)null),
        builder.pss(StringTable.adwg(1990324718), GetRecordName(), (string)null) });

      XmlElement settings = builder.pst(document, frame, builder.pss(StringTable.adwg(1990324722), (string)null, StringTable.adwg(1990324514)));
      builder.psv(document, settings, builder.pss(StringTable.adwg(1990324245), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990324323), StringTable.adwg(1990523847)) });

      // Content leads to section and then item. Item gets three children: info, fill and
      // properties.
      XmlElement content = builder.pst(document, frame, builder.pss(StringTable.adwg(1990324344), (string)null, StringTable.adwg(1990324271)));
      XmlElement section = builder.psv(document, content, builder.pss(StringTable.adwg(1990324360), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990324388), StringTable.adwg(1990324398)) });
      XmlElement item = builder.pst(document, section, builder.pss(StringTable.adwg(1990324461), (string)null, StringTable.adwg(1990324398)));

      XmlElement itemInfo = builder.pst(document, item, builder.pss(StringTable.adwg(1990324467), (string)null, StringTable.adwg(1990324398)));
      builder.psv(document, itemInfo, builder.pss(StringTable.adwg(1990326029), (string)null, StringTable.adwg(1990324398)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990214865), NumberText.FormatNumber(GetRootIndex())),
        builder.pss(StringTable.adwg(1990514732), GetRecordName()) });
      builder.pst(document, itemInfo, builder.pss(StringTable.adwg(1990326045), (string)null, StringTable.adwg(1990324398)));

      XmlElement itemFill = builder.pst(document, item, builder.pss(StringTable.adwg(1990326056), (string)null, StringTable.adwg(1990324398)));
      // The source element carries the root glyph's text, read through GetRootText.
      XmlElement source = builder.psv(document, itemFill, builder.pss(StringTable.adwg(1990326075), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990326088), GetRootText(), StringTable.adwg(1990325012)),
        builder.pss(StringTable.adwg(1990326110), StringTable.adwg(1990326115)) });
      // The scale child appears only when the scale is not exactly 1. Its value is scale times
      // 100000, rounded to one decimal and then truncated by the int cast. For example, 0.5 gives
      // 50000 and 0.333333 gives 33333.
      if (GetRecordScale() != 1d) {
        builder.psv(document, source, builder.pss(StringTable.adwg(1990326135), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
          builder.pss(StringTable.adwg(1990326147), NumberText.FormatNumber((int)Math.Round(GetRecordScale() * 100000d, 1))) });
      }
      XmlElement stretch = builder.pst(document, itemFill, builder.pss(StringTable.adwg(1990326165), (string)null, StringTable.adwg(1990324271)));
      builder.pst(document, stretch, builder.pss(StringTable.adwg(1990326181), (string)null, StringTable.adwg(1990324271)));

      XmlElement itemProperties = builder.pst(document, item, builder.pss(StringTable.adwg(1990326198), (string)null, StringTable.adwg(1990324398)));
      XmlElement transform = builder.psv(document, itemProperties, builder.pss(StringTable.adwg(1990326213), (string)null, StringTable.adwg(1990324271)), Array.Empty<XmlBuilder.XmlAttribute2>());
      // Both offset attributes are formatted from zero, so this element's values do not depend on
      // the record.
      builder.psv(document, transform, builder.pss(StringTable.adwg(1990326218), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990520510), NumberText.FormatNumber((double)MathUtil.vre(0d))),
        builder.pss(StringTable.adwg(1990520518), NumberText.FormatNumber((double)MathUtil.vre(0d))) });
      builder.psv(document, transform, builder.pss(StringTable.adwg(1990326238), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990324663), NumberText.FormatNumber((double)MathUtil.vre(GetBoundsRight()))),
        builder.pss(StringTable.adwg(1990324664), NumberText.FormatNumber((double)MathUtil.vre(GetBoundsBottom()))) });
      // The geometry element has one constant attribute and a single empty child.
      XmlElement geometry = builder.psv(document, itemProperties, builder.pss(StringTable.adwg(1990326242), (string)null, StringTable.adwg(1990324271)), new XmlBuilder.XmlAttribute2[] {
        builder.pss(StringTable.adwg(1990326259), StringTable.adwg(1990198722)) });
      builder.pst(document, geometry, builder.pss(StringTable.adwg(1990325766), (string)null, StringTable.adwg(1990324271)));
    }
    catch (Exception) {
      // The exception is not rethrown. The caller sees only false, and any elements already
      // appended are not removed here.
      return false;
    }
    return true;
  }

  public override IDrawSession GetRoot() {
    return record.qgc();
  }

  public override uint GetFontIdentifier() {
    return record.qfm;
  }

  public override double GetBoundsLeft() {
    return record.qfx();
  }

  /// <summary>
  /// The top is computed as the store source's uhh value minus (qfy plus qga), where qga is also
  /// what GetBoundsBottom returns. For example, 800 − (100 + 50) gives 650.
  /// </summary>
  public override double __ndef873423611b706daadf844() {
    return GetStoreSource().uhh() - (record.qfy() + record.qga());
  }

  public override double GetBoundsRight() {
    return record.qfz();
  }

  public override double GetBoundsBottom() {
    return record.qga();
  }

  /// <summary>
  /// This writer always reports itself as not flat.
  /// </summary>
  public override bool IsFlat() {
    return false;
  }

  string GetRecordName() {
    return record.qgd();
  }

  /// <summary>
  /// WriteToXml calls this twice, once for the comparison with 1 and once for the written value.
  /// </summary>
  double GetRecordScale() {
    return record.qge();
  }

  int GetRootIndex() {
    // The root session is cast to GlyphElement<T0, T1>. If qgc returns any other IDrawSession
    // type, the cast throws InvalidCastException, and WriteToXml turns that into false.
    return ((GlyphElement<T0, T1>)record.qgc()).fjr();
  }

  string GetRootText() {
    return ((GlyphElement<T0, T1>)record.qgc()).fjq();
  }
}
