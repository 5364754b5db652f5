/*
 * Writes one rendered element into an XML export document through a TemplateRenderer built from
 * the exporter's region, transform, resources and the given version. Serialization calls hand the
 * renderer a factory that creates a PartWriter bound to this writer. The part index and name read
 * in LoadElement come from the renderer's drawing context cast to PartWriter. LoadElement appends
 * a fixed nested tree under a parent, filling in margins, label, part details and scale. Margins
 * and version are read live from the renderer, so the writer must not be used after Dispose sets
 * it to null.
 */
using System;
using System.Xml;

internal sealed class XmlExportWriter<TCodec, TData> : ElementWriter<TCodec, TData> where TCodec : PdfImageSupport.ICodec<TCodec, TData>, new()
{
	private TemplateRenderer<TCodec, TData> renderer;
	public XmlExportWriter(PackageExporter<TCodec, TData> exporter, XmlDocument document, uint version) {
		// The renderer is created first because the digest below comes from its Id, which
		// GetVersion also returns.
		renderer = new TemplateRenderer<TCodec, TData>(exporter.CreateRegion(), exporter.GetDrawingContext().GetTransform(), version, exporter.GetResources());
		Document = document;
		Store = exporter;
		SetDigestFromUint(renderer.Id);
	}
	protected override void Dispose(bool disposing) {
		// Only the renderer is released, and only once: it is nulled, so a second Dispose does
		// nothing to it.
		if (disposing && renderer != null) {
			renderer.Dispose();
			renderer = null;
		}
		base.Dispose(disposing);
	}
	private IDrawingContext CreatePartWriter(GeometryOperation operation, string name) {
		// The name argument is ignored. Every call makes a fresh PartWriter for this writer and
		// the given operation.
		return new PartWriter<TCodec, TData>(this, operation);
	}
	public string Serialize(DeferredTag tag, PdfImageSupport.ImageFlags flags) {
		PdfImageSupport.ImageEncoderFactory.ColorSettings colors;
		// BuildSourceKey computes both the key string and the color settings from the tag and
		// flags. Both are passed to the renderer together with the part-writer factory.
		string key = ElementBase2.BuildSourceKey(tag, flags, out colors);
		return renderer.RenderTag(tag, key, in colors, new ElementRegistry.ElementFactory(CreatePartWriter));
	}
	public override string Serialize(NativeTextRun run, in ImageOutput.ExportOptions options) {
		return renderer.RenderRun(options.Resource, run, new ElementRegistry.ElementFactory(CreatePartWriter));
	}
	public override void SetName(string name) {
		// The name is handed to the renderer's ParseState rather than stored on this writer.
		renderer.ParseState(name);
	}
	public override bool LoadElement(XmlElement parent) {
		// Any exception while building the tree makes this return false, but elements appended
		// before the failure remain in the document.
		try {
			XmlBuilder builder = new XmlBuilder(null);
			// The block's right edge is one unit past the right margin; for example, a right
			// margin of 500 gives 501.
			XmlElement block = XmlBuilder2.AppendNestedBlock(builder, Document, parent, XmlBuilder2.CreateBounds(GetMarginLeft(), GetMarginTop(), GetMarginRight() + 1d, GetMarginBottom(), XmlBuilder2.ComputeOffset(renderer.Id)));
			XmlElement wrapper = XmlBuilder2.AppendOptionalBlock(builder, Document, block, false);
			XmlElement root = builder.CreateElement(Document, wrapper, builder.CreateSpec(ManifestStrings.ResolveString(-42246100), null, ManifestStrings.ResolveString(-42242814)));
			XmlElement group = builder.CreateElementWithAttributes(Document, root, builder.CreateSpec(ManifestStrings.ResolveString(-42246084), null, ManifestStrings.ResolveString(-42246132)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42246055), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42246059), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42245983), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42245955), ManifestStrings.ResolveString(-42046743))
			});
			// Right and bottom margins are converted with UnitConverter.ToEmu before formatting,
			// and the same pair is written again under the footer frame.
			builder.CreateElementWithAttributes(Document, group, builder.CreateSpec(ManifestStrings.ResolveString(-42246007), null, ManifestStrings.ResolveString(-42246132)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42245991), InvariantNumbers.FormatNumber(UnitConverter.ToEmu(GetMarginRight()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42245994), InvariantNumbers.FormatNumber(UnitConverter.ToEmu(GetMarginBottom())))
			});
			builder.CreateElementWithAttributes(Document, group, builder.CreateSpec(ManifestStrings.ResolveString(-42245905), null, ManifestStrings.ResolveString(-42246132)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42046357), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42037642), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42044199), ManifestStrings.ResolveString(-42046743)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42041719), ManifestStrings.ResolveString(-42046743))
			});
			// The part index and label come from the renderer's PartWriter. If its drawing context
			// is not a PartWriter, the cast throws and LoadElement returns false.
			builder.CreateElementWithAttributes(Document, group, builder.CreateSpec(ManifestStrings.ResolveString(-42245903), null, ManifestStrings.ResolveString(-42246132)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42281473), InvariantNumbers.FormatNumber(GetPartIndex()), null),
				builder.CreateSpec(ManifestStrings.ResolveString(-42055422), GetLabel(), null),
				builder.CreateSpec(ManifestStrings.ResolveString(-42245952), GetLabel(), null)
			});
			XmlElement settings = builder.CreateElement(Document, group, builder.CreateSpec(ManifestStrings.ResolveString(-42245924), null, ManifestStrings.ResolveString(-42246132)));
			builder.CreateElementWithAttributes(Document, settings, builder.CreateSpec(ManifestStrings.ResolveString(-42245829), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42245811), ManifestStrings.ResolveString(-42046743))
			});
			XmlElement holder = builder.CreateElement(Document, group, builder.CreateSpec(ManifestStrings.ResolveString(-42245802), null, ManifestStrings.ResolveString(-42245887)));
			XmlElement container = builder.CreateElementWithAttributes(Document, holder, builder.CreateSpec(ManifestStrings.ResolveString(-42245722), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42245750), ManifestStrings.ResolveString(-42245760))
			});
			XmlElement body = builder.CreateElement(Document, container, builder.CreateSpec(ManifestStrings.ResolveString(-42245693), null, ManifestStrings.ResolveString(-42245760)));
			XmlElement header = builder.CreateElement(Document, body, builder.CreateSpec(ManifestStrings.ResolveString(-42245667), null, ManifestStrings.ResolveString(-42245760)));
			builder.CreateElementWithAttributes(Document, header, builder.CreateSpec(ManifestStrings.ResolveString(-42244573), null, ManifestStrings.ResolveString(-42245760)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42281473), InvariantNumbers.FormatNumber(GetPartIndex())),
				builder.CreateSpec(ManifestStrings.ResolveString(-42055422), GetLabel())
			});
			builder.CreateElement(Document, header, builder.CreateSpec(ManifestStrings.ResolveString(-42244557), null, ManifestStrings.ResolveString(-42245760)));
			XmlElement details = builder.CreateElement(Document, body, builder.CreateSpec(ManifestStrings.ResolveString(-42244602), null, ManifestStrings.ResolveString(-42245760)));
			// The part name also comes from the renderer's PartWriter, so this element fails the
			// same way as the part index if the cast throws.
			XmlElement info = builder.CreateElementWithAttributes(Document, details, builder.CreateSpec(ManifestStrings.ResolveString(-42244587), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42244506), GetPartName(), ManifestStrings.ResolveString(-42245574)),
				builder.CreateSpec(ManifestStrings.ResolveString(-42244496), ManifestStrings.ResolveString(-42244531))
			});
			// The scale element is written only when the scale differs from exactly 1.
			if (GetScale() != 1d) {
				builder.CreateElementWithAttributes(Document, info, builder.CreateSpec(ManifestStrings.ResolveString(-42244519), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
					builder.CreateSpec(ManifestStrings.ResolveString(-42244435), InvariantNumbers.FormatNumber((int)Math.Round(GetScale() * 100000d, 1)))
				});
			}
			XmlElement extras = builder.CreateElement(Document, details, builder.CreateSpec(ManifestStrings.ResolveString(-42244421), null, ManifestStrings.ResolveString(-42245887)));
			builder.CreateElement(Document, extras, builder.CreateSpec(ManifestStrings.ResolveString(-42244469), null, ManifestStrings.ResolveString(-42245887)));
			XmlElement footer = builder.CreateElement(Document, body, builder.CreateSpec(ManifestStrings.ResolveString(-42244456), null, ManifestStrings.ResolveString(-42245760)));
			XmlElement frame = builder.CreateElementWithAttributes(Document, footer, builder.CreateSpec(ManifestStrings.ResolveString(-42244373), null, ManifestStrings.ResolveString(-42245887)), Array.Empty<XmlBuilder.XmlNodeSpec>());
			// Both offset attributes are built from zero.
			builder.CreateElementWithAttributes(Document, frame, builder.CreateSpec(ManifestStrings.ResolveString(-42244380), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42041456), InvariantNumbers.FormatNumber(UnitConverter.ToEmu(0d))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42041368), InvariantNumbers.FormatNumber(UnitConverter.ToEmu(0d)))
			});
			builder.CreateElementWithAttributes(Document, frame, builder.CreateSpec(ManifestStrings.ResolveString(-42244368), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42245991), InvariantNumbers.FormatNumber(UnitConverter.ToEmu(GetMarginRight()))),
				builder.CreateSpec(ManifestStrings.ResolveString(-42245994), InvariantNumbers.FormatNumber(UnitConverter.ToEmu(GetMarginBottom())))
			});
			XmlElement properties = builder.CreateElementWithAttributes(Document, footer, builder.CreateSpec(ManifestStrings.ResolveString(-42244404), null, ManifestStrings.ResolveString(-42245887)), new XmlBuilder.XmlNodeSpec[] {
				builder.CreateSpec(ManifestStrings.ResolveString(-42244387), ManifestStrings.ResolveString(-42298132))
			});
			builder.CreateElement(Document, properties, builder.CreateSpec(ManifestStrings.ResolveString(-42244312), null, ManifestStrings.ResolveString(-42245887)));
		} catch (Exception) {
			return false;
		}
		return true;
	}
	public override IDrawingContext GetContext() {
		// Returns the renderer's drawing context, the same object GetPartIndex and GetPartName
		// cast.
		return renderer.GetRenderer();
	}
	public override uint GetVersion() {
		return renderer.Id;
	}
	public override double GetMarginLeft() {
		// Left, right and bottom margins pass straight through from the renderer, so they reflect
		// its state at the time of the call.
		return renderer.Left();
	}
	public override double GetMarginTop() {
		// The top margin is the page height minus the renderer's top and bottom. For example, a
		// page height of 792 with Top 700 and Bottom 50 gives 42.
		return GetLayout().GetPageHeight() - (renderer.Top() + renderer.Bottom());
	}
	public override double GetMarginRight() {
		return renderer.Right();
	}
	public override double GetMarginBottom() {
		return renderer.Bottom();
	}
	public override bool IsReady() {
		return false;
	}
	private string GetLabel() {
		return renderer.GetLabel();
	}
	private double GetScale() {
		return renderer.GetScale();
	}
	private int GetPartIndex() {
		// The cast throws InvalidCastException when the renderer's context is not a PartWriter
		// with the same type arguments.
		return ((PartWriter<TCodec, TData>)renderer.GetRenderer()).PartIndex();
	}
	private string GetPartName() {
		return ((PartWriter<TCodec, TData>)renderer.GetRenderer()).PartName();
	}
}
