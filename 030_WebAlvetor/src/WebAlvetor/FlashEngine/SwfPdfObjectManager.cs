/*
 * Gives integer ids to SWF definition tags and fill styles, and stores the PDF images, clips,
 * patterns and pattern functions built from them under keys made from those ids. A caller first
 * turns a tag or style and its rendering parameters into a key with an Add...Key or Get...Key
 * method. It then looks the object up with Get..., and builds and stores it with Add... when it is
 * absent. Image and clip keys take their ids from one shared tag list. The dictionaries use
 * comparers taken from the shared Cache, and several of these match transforms approximately. Clip
 * creates its transparency group and ExtGState lazily and chains clips into cached intersection
 * states.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	// PDF objects are unique to each document, so there is a PdfObjectManager for each
	// PDF.  Conceptually it is possible to cache parsed objects which are derived
	// purely from the source SWF, but not the best way to do that, so instead we
	// cache most SWF derived objects at the document level.
	internal sealed class SwfPdfObjectManager : PdfObjectManager {
		public readonly SwfPdfRenderer.Cache Cache;
		/// <summary>
		/// A tag's position in this list is its id in ImageKey and ClipKey. Entries are only
		/// appended, so an id never changes. Lookup is a linear IndexOf.
		/// </summary>
		private List<SwfDefinitionTag> _tagList;
		private SortedDictionary<ImageKey, Image> _imageDict;
		private SortedDictionary<ClipKey, Clip> _clipDict;
		/// <summary>
		/// Indexed by OriginalStyle, so every ratio of one morph style shares a single style id.
		/// </summary>
		private List<ISwfMorphFillStyle> _styleList;
		private SortedDictionary<PatternFunctionKey, PatternFunction> _patternFuncDict;
		private SortedDictionary<PatternKey, Pattern> _patternDict;
		public SwfPdfObjectManager(SwfPdfRenderer.Cache cache, Doc doc) : base(doc) {
			Cache = cache;
			_tagList = new List<SwfDefinitionTag>();
			_imageDict = new SortedDictionary<ImageKey, Image>(cache.ImageKeyApproximateComparer);
			_clipDict = new SortedDictionary<ClipKey, Clip>(cache.ClipKeyComparer);
			_styleList = new List<ISwfMorphFillStyle>();
			_patternFuncDict = new SortedDictionary<PatternFunctionKey, PatternFunction>(cache.PatternFunctionKeyApproximateComparer);
			_patternDict = new SortedDictionary<PatternKey, Pattern>(cache.PatternKeyApproximateComparer);
		}
		/// <summary>
		/// Returns true only when the tag was not yet listed and has just been given the next id;
		/// with two tags listed, a new tag gets id 2. outKey is filled in either case, so false
		/// means the tag was already known and its image may already be stored.
		/// </summary>
		public bool AddImageKey(SwfDefineBitsBaseTag tag, ColorMatrixD colorTransform, out ImageKey outKey) {
			int tagId = _tagList.IndexOf(tag);
			if (tagId >= 0) {
				outKey = new ImageKey(tagId, colorTransform);
				return false;
			}
			tagId = _tagList.Count;
			_tagList.Add(tag);
			outKey = new ImageKey(tagId, colorTransform);
			return true;
		}
		/// <summary>
		/// Unlike AddImageKey, this never registers the tag; an unknown tag yields a default key
		/// and false.
		/// </summary>
		public bool GetImageKey(SwfDefineBitsBaseTag tag, ColorMatrixD colorTransform, out ImageKey outKey) {
			int tagId = _tagList.IndexOf(tag);
			if (tagId < 0) {
				outKey = new ImageKey();
				return false;
			}
			outKey = new ImageKey(tagId, colorTransform);
			return true;
		}
		/// <summary>
		/// The pixmap and the mask are passed to _soup.rpx only when their qga is not already
		/// _soup. SortedDictionary.Add throws when a key compares equal to a stored one, and the
		/// approximate comparer counts a merely close color transform as equal.
		/// </summary>
		public void AddImage(ImageKey key, Image image) {
			if (image.PixMap.qga != _soup) {
				_soup.rpx(image.PixMap);
			}
			if (image.Mask != null && image.Mask.qga != _soup) {
				_soup.rpx(image.Mask);
			}
			_imageDict.Add(key, image);
		}
		/// <summary>
		/// Returns null when no stored key compares equal.
		/// </summary>
		public Image GetImage(ImageKey key) {
			Image image;
			_imageDict.TryGetValue(key, out image);
			return image;
		}
		/// <summary>
		/// Shares _tagList with images, so images and clips use one id numbering.
		/// </summary>
		public bool AddClipKey(SwfVisualTag tag, ushort ratio, out ClipKey outKey) {
			int tagId = _tagList.IndexOf(tag);
			if (tagId >= 0) {
				outKey = new ClipKey(tagId, ratio);
				return false;
			}
			tagId = _tagList.Count;
			_tagList.Add(tag);
			outKey = new ClipKey(tagId, ratio);
			return true;
		}
		public bool GetClipKey(SwfVisualTag tag, ushort ratio, out ClipKey outKey) {
			int tagId = _tagList.IndexOf(tag);
			if (tagId < 0) {
				outKey = new ClipKey();
				return false;
			}
			outKey = new ClipKey(tagId, ratio);
			return true;
		}
		public void AddClip(ClipKey key, Clip clip) {
			_clipDict.Add(key, clip);
		}
		public Clip GetClip(ClipKey key) {
			Clip clip;
			_clipDict.TryGetValue(key, out clip);
			return clip;
		}
		/// <summary>
		/// The key pairs the style id with this instance's Ratio, matrix and color transform.
		/// Returns true only when the original style was newly appended.
		/// </summary>
		public bool AddPatternKey(ISwfFillStyle style, MatrixD matrix, ColorMatrixD colorTransform, out PatternKey outKey) {
			ISwfMorphFillStyle s = style.OriginalStyle;
			int styleId = _styleList.IndexOf(s);
			if (styleId >= 0) {
				outKey = new PatternKey(styleId, style.Ratio, matrix, colorTransform);
				return false;
			}
			styleId = _styleList.Count;
			_styleList.Add(s);
			outKey = new PatternKey(styleId, style.Ratio, matrix, colorTransform);
			return true;
		}
		public bool GetPatternKey(ISwfFillStyle style, MatrixD matrix, ColorMatrixD colorTransform, out PatternKey outKey) {
			ISwfMorphFillStyle s = style.OriginalStyle;
			int styleId = _styleList.IndexOf(s);
			if (styleId < 0) {
				outKey = new PatternKey();
				return false;
			}
			outKey = new PatternKey(styleId, style.Ratio, matrix, colorTransform);
			return true;
		}
		public void AddPattern(PatternKey key, Pattern pattern) {
			_patternDict.Add(key, pattern);
		}
		public Pattern GetPattern(PatternKey key) {
			Pattern pattern;
			_patternDict.TryGetValue(key, out pattern);
			return pattern;
		}
		public void AddPatternFunction(PatternFunctionKey key, PatternFunction func) {
			_patternFuncDict.Add(key, func);
		}
		public PatternFunction GetPatternFunction(PatternFunctionKey key) {
			PatternFunction func;
			_patternFuncDict.TryGetValue(key, out func);
			return func;
		}
		/// <summary>
		/// One step in a chain of clips. Matrix, when set, places the clip's form,
		/// IntersectionExtGState caches the combined state up to this step, and Failed records that
		/// building it returned null.
		/// </summary>
		public sealed class ClipIntersection {
			public ISwfMatrix Matrix;
			public Clip Clip;
			public XGState IntersectionExtGState;
			public bool Failed;
			public ClipIntersection(ISwfMatrix matrix, Clip clip) {
				Matrix = matrix;
				Clip = clip;
			}
		}
		public sealed class Clip {
			private SwfPdfGraphics _g;
			private XGroup _group;
			private XGState _gstate;
			private bool _groupOK;
			private bool _gstateOK;
			public Clip(SwfPdfGraphics g) {
				_g = g;
			}
			/// <summary>
			/// Created on first access and reused afterwards. If NewTransparencyGroup returns null
			/// the field stays null, so the next access tries again.
			/// </summary>
			public XGroup TransparencyGroup {
				get {
					if (_group != null) {
						return _groupOK ? _group : null;
					}
					_groupOK = false;
					_group = _g.NewTransparencyGroup();
					if (_group == null) {
						return null;
					}
					_groupOK = true;
					return _group;
				}
			}

			/// <summary>
			/// Needs the transparency group first; returns null if either the group or the state
			/// cannot be made.
			/// </summary>
			public XGState ExtGState {
				get {
					if (_gstate != null) {
						return _gstateOK ? _gstate : null;
					}
					XGroup group = TransparencyGroup;
					if (group == null) {
						return null;
					}
					_gstateOK = false;
					_gstate = _g.NewTransparencyExtGState(group);
					if (_gstate == null) {
						return null;
					}
					_gstateOK = true;
					return _gstate;
				}
			}
			/// <summary>
			/// Scans backward from the end of the list down to index (exclusive) for the latest
			/// cached intersection, returning null if it meets a failed entry first, then builds
			/// states forward from the entry after it. Example: four entries, index 0, only entry 1
			/// cached: entries 3 and 2 are passed over, gstate becomes entry 1's state, and entries
			/// 2 and 3 are built. If nothing is cached, building starts at index from the gstate
			/// passed in.
			/// </summary>
			public XGState NewIntersectionExtGState(XGState gstate, List<ClipIntersection> list, int index) {
				int i = list.Count;
				for (; i > index; ) {
					i--;
					if (list[i].Failed) {
						return null;
					}
					if (list[i].IntersectionExtGState != null) {
						gstate = list[i].IntersectionExtGState;
						i++;
						break;
					}
				}
				for (; i < list.Count; i++) {
					ClipIntersection clipInt = list[i];
					// With no incoming state and no matrix, the clip's own ExtGState serves as the
					// intersection. Otherwise the clip's group, sized by its graphics' bounds, is
					// intersected with the current state.
					if (gstate == null && clipInt.Matrix == null) {
						gstate = clipInt.Clip.ExtGState;
					} else {
						Clip clip = clipInt.Clip;
						gstate = _g.NewTransparencyIntersectionExtGState(null, gstate, clipInt.Matrix, new FormXObject(clip.TransparencyGroup, clip._g.Bounds));
					}
					// Marks the entry failed, so later calls over this list stop at it.
					if (gstate == null) {
						clipInt.Failed = true;
						return null;
					}
					clipInt.IntersectionExtGState = gstate;
				}
				return gstate;
			}
		}
		public struct ClipKey {
			public int TagId;
			public ushort Ratio;
			public ClipKey(int tagId, ushort ratio) {
				TagId = tagId;
				Ratio = ratio;
			}
			public static IComparer<ClipKey> NewComparer() {
				return new ComparerT();
			}
			/// <summary>
			/// Exact ordering by tag id, then by ratio.
			/// </summary>
			private sealed class ComparerT : IComparer<ClipKey> {
				public int Compare(ClipKey v0, ClipKey v1) {
					if (v0.TagId != v1.TagId) {
						return v0.TagId < v1.TagId ? -1 : 1;
					}
					if (v0.Ratio != v1.Ratio) {
						return v0.Ratio < v1.Ratio ? -1 : 1;
					}
					return 0;
				}
			}
		}
		public struct ImageKey {
			public int TagId;
			public ColorMatrixD ColorTransform;
			public ImageKey(int tagId, ColorMatrixD colorTransform) {
				TagId = tagId;
				ColorTransform = colorTransform;
			}
			public static IComparer<ImageKey> NewApproximateComparer() {
				return new ApproximateComparerT();
			}
			private sealed class ApproximateComparerT : IComparer<ImageKey> {
				public int Compare(ImageKey v0, ImageKey v1) {
					if (v0.TagId != v1.TagId) {
						return v0.TagId < v1.TagId ? -1 : 1;
					}
					// Close color transforms compare as equal, so one stored image serves nearly
					// identical transforms.
					return ColorMatrixD.CompareClose(v0.ColorTransform, v1.ColorTransform);
				}
			}
		}
		public struct PatternKey {
			public int StyleId;
			public ushort Ratio;
			public MatrixD Matrix;
			public ColorMatrixD ColorTransform;
			public PatternKey(int styleId, ushort ratio, MatrixD matrix, ColorMatrixD colorTransform) {
				StyleId = styleId;
				Ratio = ratio;
				Matrix = matrix;
				ColorTransform = colorTransform;
			}
			public static IComparer<PatternKey> NewApproximateComparer() {
				return new ApproximateComparerT();
			}
			/// <summary>
			/// Leaves out Matrix, so patterns that differ only in placement map to the same
			/// function key.
			/// </summary>
			public PatternFunctionKey FunctionKey {
				get {
					return new PatternFunctionKey(StyleId, Ratio, ColorTransform);
				}
			}
			private sealed class ApproximateComparerT : IComparer<PatternKey> {
				public int Compare(PatternKey v0, PatternKey v1) {
					if (v0.StyleId != v1.StyleId) {
						return v0.StyleId < v1.StyleId ? -1 : 1;
					}
					if (v0.Ratio != v1.Ratio) {
						return v0.Ratio < v1.Ratio ? -1 : 1;
					}
					// StyleId and Ratio must match exactly, while the matrix and color transform
					// only need to be close.
					int c = MatrixD.CompareClose(v0.Matrix, v1.Matrix);
					if (c != 0) {
						return c;
					}
					return ColorMatrixD.CompareClose(v0.ColorTransform, v1.ColorTransform);
				}
			}
		}
		public struct PatternFunctionKey {
			public int StyleId;
			public ushort Ratio;
			public ColorMatrixD ColorTransform;
			public PatternFunctionKey(int styleId, ushort ratio, ColorMatrixD colorTransform) {
				StyleId = styleId;
				Ratio = ratio;
				ColorTransform = colorTransform;
			}
			public static IComparer<PatternFunctionKey> NewApproximateComparer() {
				return new ApproximateComparerT();
			}
			private sealed class ApproximateComparerT : IComparer<PatternFunctionKey> {
				public int Compare(PatternFunctionKey v0, PatternFunctionKey v1) {
					if (v0.StyleId != v1.StyleId) {
						return v0.StyleId < v1.StyleId ? -1 : 1;
					}
					if (v0.Ratio != v1.Ratio) {
						return v0.Ratio < v1.Ratio ? -1 : 1;
					}
					return ColorMatrixD.CompareClose(v0.ColorTransform, v1.ColorTransform);
				}
			}
		}
	}
}
