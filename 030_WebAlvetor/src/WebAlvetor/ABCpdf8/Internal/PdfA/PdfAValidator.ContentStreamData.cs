/*
 * ContentStreamData bundles what is needed to process one content stream: its definition, the
 * validation object that owns the stream, fallback resources with their id and path, and a
 * color-processing setting. NewContentStream turns the object's raw stream data into a reader
 * bound to the validator. NewResourceResolver decides where named resources are looked up: the
 * stream's own resources, the fallback resources, or an empty resolver. ValidationComparer tests
 * whether two instances describe the same work.
 */
using System;

using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Objects;

using WebAlvetor.ABCpdf8.Internal.PdfValidation;
using WebAlvetor.ABCpdf8.Internal.Render;
using WebAlvetor.ABCpdf8.Operators;

namespace WebAlvetor.ABCpdf8.Internal.PdfA {
	// ContentStreamData represents all the data necessary to process a content stream that is cheap to compare and keep around
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct ContentStreamData {
		public DictDef Def;
		public ValidationObject VObj;
		public int FallbackResourcesId;
		public String FallbackResourcesPath;
		public DictAtom FallbackResources;
		public PdfColorProcessing UseColor;
		public ContentStreamData(
			DictDef def,
			ValidationObject vobj,
			int fallbackResourcesId,
			String fallbackResourcesPath,
			DictAtom fallbackResources,
			PdfColorProcessing useColor) {

			Def = def;
			VObj = vobj;
			FallbackResourcesId = fallbackResourcesId;
			FallbackResourcesPath = fallbackResourcesPath;
			FallbackResources = fallbackResources;
			UseColor = useColor;
			}

		/// <summary>
		/// Returns null after reporting to the validator when the object's raw stream data cannot
		/// be obtained, so callers must check for null before reading.
		/// </summary>
		public ContentStream NewContentStream(PdfAValidator validator) {
			IntPtr p; uint len;
			if (!VObj.Object.GetStreamRawData(out p, out len)) { 
				validator.ReportStreamRawDataFailure(VObj.Object); 
				return null; 
				}
			ContentStream contentStream = new UnmanagedContentStream(VObj, p, len);
			contentStream.Validator = validator;
			return contentStream;
			}
		/// <summary>
		/// Tiling patterns use only their own resources. The other listed stream types prefer their
		/// own resources, then non-empty fallback resources, and otherwise get an empty resolver.
		/// </summary>
		public ResolverBase NewResourceResolver(ResolverBase.ResolveObjDelegate resolveObj) {
			switch (Def.Type) {
				case PdfObjectType.TilingPattern: {
					ResolverBase resolver = ResolverBase.NewLocalResolver(resolveObj, VObj.Object);
					return resolver ?? new EmptyResolver(resolveObj, VObj.Object.ID);
					}
				case PdfObjectType.ContentStream:
				case PdfObjectType.FormXObject:
				case PdfObjectType.Type3GlyphDescription:
				case PdfObjectType.AlphaTransparencyGroupXObject:
				case PdfObjectType.LuminosityTransparencyGroupXObject: {
					// A plain content stream skips the local lookup and goes straight to the
					// fallback resources.
					if (Def.Type != PdfObjectType.ContentStream) {
						ResolverBase resolver = ResolverBase.NewLocalResolver(resolveObj, VObj.Object);
						if (resolver != null) return resolver;
						}
					if (FallbackResources != null && FallbackResources.Count > 0) return new ResourceResolver(resolveObj, FallbackResources, FallbackResourcesId, FallbackResourcesPath);
					// The empty resolver is identified by the fallback resources id when it is
					// non-zero, otherwise by the stream object's own id.
					return new EmptyResolver(resolveObj, FallbackResourcesId != 0 ? FallbackResourcesId : VObj.Object.ID);
					}
				default:
					break;
				}
			return new EmptyResolver(resolveObj, FallbackResourcesId != 0 ? FallbackResourcesId : VObj.Object.ID);
			}

		/// <summary>
		/// Reader over unmanaged stream data that also exposes the ValidationObject it was created
		/// for, through IValidationContentStream.
		/// </summary>
		internal sealed class UnmanagedContentStream : Render.UnmanagedContentStream, IValidationContentStream {
			private ValidationObject _vobj;
			public UnmanagedContentStream(ValidationObject vobj, IntPtr data, uint length) : base(vobj.Object, data, length) {
				_vobj = vobj;
				}
			public ValidationObject CurrentValidationObject { get { return _vobj; } }
			}
		
		// Content stream validation data is cheap to compare
		public sealed class ValidationComparer {
			private ContentStreamData _v;
			/// <summary>
			/// Assigning the struct stores a copy of its fields, so later changes to the caller's
			/// instance do not affect comparisons.
			/// </summary>
			public ValidationComparer(ref ContentStreamData v) { _v = v; }
			/// <summary>
			/// Two instances are equal when they share the same DictDef instance (reference
			/// comparison), equal stream objects and equal fallback resources.
			/// </summary>
			public bool EqualTo(ContentStreamData v) {
				return
					(Object) _v.Def == (Object) v.Def &&
					PdfValidator.ObjectsEqual(_v.VObj.Object, v.VObj.Object) &&
					PdfValidator.AtomsEqual(_v.FallbackResources, v.FallbackResources);
				}
			/// <summary>
			/// Like EqualTo, but fallback resources are ignored, so only the definition and stream
			/// object must match.
			/// </summary>
			public bool StreamEqualTo(ContentStreamData v) {
				return
					(Object) _v.Def == (Object) v.Def &&
					PdfValidator.ObjectsEqual(_v.VObj.Object, v.VObj.Object);
				}
			}
		}
	}
