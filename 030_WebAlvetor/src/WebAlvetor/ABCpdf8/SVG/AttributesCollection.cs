/*
 * Keeps a stack of SVG attribute levels, one per open element, on top of a bottom level that
 * supplies fill black. A level pushed with ReadLevel or AddLevel must be popped with ReleaseLevel
 * in matching order. FindAttribute searches from the top down, so the innermost value wins.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.SVG {

		internal sealed class AttributesCollection {
			private SVGDoc mDoc;

			private List<AttributesLevel> mAttributeLevels;

			public AttributesCollection(SVGDoc doc) {
				mDoc = doc;

				AttributesLevel level = new AttributesLevel(mDoc);
				level.Attributes.Add("fill", "black");

				mAttributeLevels = new List<AttributesLevel>();
				mAttributeLevels.Add(level);
		}
			/// <summary>
			/// Copies the list but shares the level objects, so pushes and pops on the copy leave
			/// the source stack unchanged.
			/// </summary>
			public AttributesCollection(AttributesCollection v) {
				mDoc = v.mDoc;
				mAttributeLevels = new System.Collections.Generic.List<AttributesLevel>(v.mAttributeLevels.Count);
				mAttributeLevels.AddRange(v.mAttributeLevels);
			}

		public AttributesLevel ReadLevel(XmlReader reader) {
			AttributesLevel level = new AttributesLevel(mDoc);
			level.ReadAttributes(reader);
			AddLevel(level);

			return level;
		}
		public void AddLevel(AttributesLevel newLevel) {
			mAttributeLevels.Add(newLevel);
		}
		public void ReleaseLevel() {
			mAttributeLevels.RemoveAt(mAttributeLevels.Count - 1);
		}

		public string FindAttribute(string name) {
			int atLevel = -1;
			return FindAttribute(name, mAttributeLevels.Count - 1, ref atLevel);
		}
		/// <summary>
		/// A negative start means the top level. A start at or past the count finds nothing and
		/// leaves atLevel unchanged.
		/// </summary>
		public string FindAttribute(string name, int startLevel, ref int atLevel) {
			if (startLevel < 0) startLevel = mAttributeLevels.Count - 1;

			if (mAttributeLevels.Count > startLevel) {
				for (int i = startLevel; i >= 0; i--) {
					AttributesLevel level = mAttributeLevels[i];
					if (level != null) {
						string value = level.FindAttribute(name);
						if (value != null) {
							atLevel = i;
							return value;
						}
					}
				}
			}
			return null;
		}
		}
}
