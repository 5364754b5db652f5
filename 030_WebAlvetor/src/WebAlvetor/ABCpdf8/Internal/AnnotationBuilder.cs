/*
 * Builds PDF annotation objects in a Doc: check boxes, text fields, highlight comments, URI links,
 * combo boxes and file launch links. Each method adds a base dictionary with AddObject, fills
 * entries through SetInfo paths, and returns the new object's id. None of the methods adds the
 * annotation to a page's /Annots array. Check boxes take their on and off appearances from a
 * CheckBoxAppearance, which creates those two form objects lazily, so one instance can be shared
 * by many boxes in the same Doc.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.ABCpdf8.Internal {
	internal static class AnnotationBuilder {
		public class CheckBoxAppearance {
			/// <summary>
			/// Reading either id triggers creation, so no XObjects are added to the Doc until a
			/// check box needs them.
			/// </summary>
			public int YesId {
				get { 
					CreateIfNeeded(); 
					return this.yes; 
				}
			}

			public int NoId {
				get { 
					CreateIfNeeded(); 
					return this.no; 
				}
			}

			private bool created;
			private Doc doc;
			/// <summary>
			/// Both stay -1 until CreateIfNeeded has run.
			/// </summary>
			private int yes = -1, no = -1;

			public CheckBoxAppearance(Doc doc) {
				this.doc = doc;
			}

			/// <summary>
			/// Creates two 20 by 20 form XObjects that share one ZapfDingbats font resource. Each
			/// fills a white square, strokes a black border and draws one character at offset 3,3,
			/// and the two differ only in that character. created is set last, so if an AddObject
			/// or SetInfo call throws, the next id read runs the whole sequence again.
			/// </summary>
			private void CreateIfNeeded() {
				if (this.created) return;
				int font = this.doc.AddFont("ZapfDingbats");
				this.yes = this.doc.AddObject("<</Type /XObject /Subtype /Form /BBox [0 0 20 20] /Resources <</ProcSet [/PDF /Text]>>>>stream\nendstream\n");
				this.doc.SetInfo(this.yes, "/Resources/Font/ZaDb:Ref", font);
				this.doc.SetInfo(this.yes, "Stream", "q 2 w 1 g 0 0 20 20 re f 0 g 0 0 20 20 re s BT /ZaDb 20 Tf 3 3 Td (" + "4" + ") Tj ET Q\r\n");
				this.no = this.doc.AddObject("<</Type /XObject /Subtype /Form /BBox [0 0 20 20] /Resources <</ProcSet [/PDF /Text]>>>>stream\nendstream\n");
				this.doc.SetInfo(this.no, "/Resources/Font/ZaDb:Ref", font);
				this.doc.SetInfo(this.no, "Stream", "q 2 w 1 g 0 0 20 20 re f 0 g 0 0 20 20 re s BT /ZaDb 20 Tf 3 3 Td (" + " " + ") Tj ET Q\r\n");
				this.created = true;
			}
		}

		public static int MakeCheckBox(Doc doc, string rect, int pageId, string name, bool isChecked, CheckBoxAppearance appearance) {
			int id = doc.AddObject("<</Type /Annot /Subtype /Widget /F 4 /FT /Btn>>");
			doc.SetInfo(id, "/Rect:Rect", rect);
			// The appearance names Yes and Off must match the names written to /V and /AS below,
			// because /AS picks which of these appearances is shown.
			doc.SetInfo(id, "/AP/N/Yes:Ref", appearance.YesId);
			doc.SetInfo(id, "/AP/N/Off:Ref", appearance.NoId);
			doc.SetInfo(id, "/P:Ref", pageId);
			doc.SetInfo(id, "/V:Name", isChecked ? "Yes" : "Off");
			doc.SetInfo(id, "/AS:Name", isChecked ? "Yes" : "Off");
			doc.SetInfo(id, "/T:Text", name);
			return id;
		}

		public static int MakeTextField(Doc doc, int pageId, string rect, int fontSize, string name, string text) {
			int id = doc.AddObject("<</Type /Annot /Subtype /Widget /F 4 /FT /Tx /Q 0>>");
			// Formatting with the invariant culture keeps the size text independent of the current
			// culture; fontSize 10 gives "/Helvetica 10 Tf 0 0 0 rg".
			doc.SetInfo(id, "/DA:Text", string.Format(NumberFormatInfo.InvariantInfo, "/Helvetica {0} Tf 0 0 0 rg", fontSize));
			doc.SetInfo(id, "/T:Text", name);
			doc.SetInfo(id, "/V:Text", text);
			doc.SetInfo(id, "/Rect:Rect", rect);
			doc.SetInfo(id, "/P:Ref", pageId);
			return id;
		}

		public static int MakeComment(Doc doc, string rect, string author, string subject, string text, DateTime when) {
			int id = doc.AddObject("<</Type /Annot /Subtype /Highlight>>");
			doc.SetInfo(id, "/Rect:Rect", rect);
			// QuadPoints are written only when the rectangle converts; a null result leaves the
			// highlight with just /Rect.
			string quadPositions = ConversionUtils.RectToQuadPoints(rect);
			if (quadPositions != null) doc.SetInfo(id, "/QuadPoints", quadPositions);
			doc.SetInfo(id, "/Subj:Text", subject);
			doc.SetInfo(id, "/T:Text", author);
			doc.SetInfo(id, "/Contents:Text", text);
			doc.SetInfo(id, "/CA", 0);
			doc.SetInfo(id, "/M:Text", when);
			return id;
		}

		public static int MakeUriLink(Doc doc, string rect, string uri) {
			int id = doc.AddObject("<</Type /Annot /Subtype /Link>>");
			doc.SetInfo(id, "/A", "<</S /URI /Type /Action>>");
			doc.SetInfo(id, "/A/URI:Text", uri);
			doc.SetInfo(id, "/BS", "<</W 0>>");
			doc.SetInfo(id, "/Rect:Rect", rect);
			return id;
		}

		public static int MakeComboBox(Doc doc, string rect, int fontSize, int pageId, string name, IEnumerable<KeyValuePair<string, string>> pairs) {
			// The font size is written into the /DA string of the base dictionary, again with the
			// invariant culture.
			int id = doc.AddObject("<</Type /Annot /Subtype /Widget /F 4 /FT /Ch" + string.Format(NumberFormatInfo.InvariantInfo, " /DA (/Helvetica {0} Tf 0 g)", fontSize) + " /MK <</BG [1] /BC [0 0 0]>> /Ff 131072>>");
			doc.SetInfo(id, "/P:Ref", pageId);
			doc.SetInfo(id, "/T:Text", name);
			doc.SetInfo(id, "/Rect:Rect", rect);
			// Each pair becomes one two-element option. An empty array is appended to /Opt, and
			// index -1 then addresses that last array, so Key and Value are appended to it in that
			// order, e.g. [(k) (v)]. With no pairs, /Opt is never created.
			foreach (KeyValuePair<string, string> pair in pairs) {
				doc.SetInfo(id, "/Opt[]", "[]");
				doc.SetInfo(id, "/Opt[-1][]:Text", pair.Key);
				doc.SetInfo(id, "/Opt[-1][]:Text", pair.Value);
			}
			return id;
		}

		public static int MakeFileLink(Doc doc, string rect, string path) {
			// The path goes into a separate file specification object, which the launch action
			// then references by its id.
			int file = doc.AddObject("<</Type /Filespec>>");
			doc.SetInfo(file, "/F:Text", path);

			int id = doc.AddObject("<</Type /Annot /Subtype /Link>>");
			doc.SetInfo(id, "/Border", "[0 0 0]");
			doc.SetInfo(id, "/BS", "<</W 0 /Type /Border /S /S>>");
			doc.SetInfo(id, "/Rect:Rect", rect);
			doc.SetInfo(id, "/A", "<</S /Launch>>");
			doc.SetInfo(id, "/A/F:Ref", file);
			return id;
		}
	}
}
