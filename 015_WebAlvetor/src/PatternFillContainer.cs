/*
 * Finds the image objects a document draws and records where each one is used. ComputeResults
 * rebuilds the owner's sorted map of results keyed by object id, optionally seeding it with every
 * PixMap in the document. It then fills the map in one of two ways. If the page contents are not
 * initialized, PageScanner walks each page's raw content layers and nested forms. Otherwise
 * CacheScanner reads the cached text lines of each entry. Both nested scanners write straight into
 * the owner's private map, so they are only meaningful while ComputeResults runs. FrameResult
 * carries one processed object, a success flag and an optional caller value.
 */
#pragma warning disable CS1591

using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Provides data about an object which has just been processed.
/// </summary>
[Category("Settings")]
sealed internal class FrameResult : EventArgs {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ParseContext _processedObject;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Object _userData;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Boolean _succeeded;
	/// <summary>
	/// ProcessedObjectEventArgs constructor.
	/// </summary>
	[Category("Settings")]
	[Description("ProcessedObjectEventArgs constructor.")]
	public FrameResult(ParseContext indirectObject, Boolean successful) {
		this._processedObject = indirectObject;
		// User data always starts empty; only a handler sets it later through the UserData setter.
		this._userData = null;
		this._succeeded = successful;
	}

	/// <summary>
	/// Gets the IndirectObject which has just been processed.
	/// </summary>
	[Category("Settings")]
	[Description("Gets the IndirectObject which has just been processed.")]
	public ParseContext ProcessedObject { get { return this._processedObject; } }

	/// <summary>
	/// Gets or sets an object which can be used to save data about the event.
	/// </summary>
	[Category("Settings")]
	[Description("Gets or sets an object which can be used to save data about the event.")]
	public Object UserData { get { return this._userData; } set { this._userData = value; } }

	/// <summary>
	/// Gets a value indicating whether the processing was successful.
	/// </summary>
	[Category("Settings")]
	[Description("Gets a value indicating whether the processing was successful.")]
	public Boolean Succeeded { get { return this._succeeded; } }
} 

/// <summary>
/// Collects the image objects used on the pages of a document.
/// </summary>
[Category("Component")]
sealed internal class ImageOperation {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PageContents _operation;
	/// <summary>
	/// Replaced on every ComputeResults call; the nested scanners add to it directly, and
	/// SortedDictionary keeps the returned list in object-id order.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private System.Collections.Generic.SortedDictionary<Int32, bzc> _results;
	/// <summary>
	/// When true, images that no page ever draws still appear in the results, with no usages
	/// recorded.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Boolean _includeObjects;
	/// <summary>
	/// ImageOperation constructor.
	/// </summary>
	[Category("Settings")]
	[Description("ImageOperation constructor.")]
	public ImageOperation(Document3 indirectObjectTable) {
		this._operation = new PageContents(indirectObjectTable);
		// Clears the initialized flag on the fresh page contents; ComputeResults reads
		// IsInitialized to choose between scanning raw page layers and reading cache entries.
		this._operation.SetInitialized(false);
	}

	/// <summary>
	/// Gets whether every image object in the document is included in the results.
	/// </summary>
	public bool GetIncludeObjects() { return this._includeObjects; }

	/// <summary>
	/// Sets whether every image object in the document is included in the results. False by default.
	/// </summary>
	public void SetIncludeObjects(bool value) { this._includeObjects = value; }

	/// <summary>
	/// Gets the page contents that are evaluated.
	/// </summary>
	public PageContents GetOperation() { return this._operation; }

	/// <summary>
	/// Sets the page contents that are evaluated.
	/// </summary>
	public void SetOperation(PageContents value) { this._operation = value; }

	/// <summary>
	/// Gets a list of results, one for each image object, ordered by object id.
	/// </summary>
	public System.Collections.Generic.IList<bzc> ComputeResults() {
		// A missing page contents object is reported as a transcoded NullReferenceException
		// instead of failing later inside a scanner.
		if (this._operation == null) throw IGException.Transcode(new NullReferenceException(StringTable.adwg(1990450717)), true);
		this._results = new System.Collections.Generic.SortedDictionary<Int32, bzc>();
		if (this._includeObjects) {
			// Seeds one empty result per PixMap; both scanners fetch an existing entry before
			// creating one, so later usages attach to these same objects.
			foreach (ParseContext value in this._operation.GetDocument().ansl) {
				if (value is PixMap) {
					this._results[value.amud] = new bzc(this._operation.GetDocument(), value.amud);
				}
			}
		}
		if (!this._operation.IsInitialized()) {
			PageScanner scanner = new PageScanner(this);
			scanner.Context.xqd(this.GetOperation().GetStrictOptions());
			// Each raw entry maps a page index to its content layers, and every page gets the same
			// scanner, so its memo of image-bearing objects carries over between pages.
			foreach (System.Collections.Generic.KeyValuePair<Int32, PageLayer[]> kvp in this._operation.rawData) {
				scanner.ProcessEntry(kvp.Key, kvp.Value);
			}
		}
		else {
			CacheScanner cacheScanner = new CacheScanner(this);
			// The cache path uses a struct scanner held in one local, so its list of visited forms
			// persists across entries, while the current page resets per entry.
			foreach (System.Collections.Generic.KeyValuePair<Int32, PageContents.CacheEntry> kvp in this._operation.GetEntries()) {
				cacheScanner.ParseEntries(kvp.Value);
			}
		}
		// Returns a new list, so later calls that rebuild the map do not change a list already
		// handed out.
		return new System.Collections.Generic.List<bzc>(this._results.Values);
	}

	/// <summary>
	/// Walks page, annotation and form content streams. The bpe base tracks the graphics state, and
	/// the override below records image draws and descends into forms.
	/// </summary>
	sealed private class PageScanner : bpe {
		public ImageOperation Owner;
		public bsp Context;
		public Page2 CurrentObject;

		/// <summary>
		/// Memo from object id to whether that object's resources reach an image; it lives as long
		/// as the scanner, so it is shared by all pages.
		/// </summary>
		private System.Collections.Generic.Dictionary<Int32, Boolean> _visited = new System.Collections.Generic.Dictionary<Int32, Boolean>();

		/// <summary>
		/// Ids of forms on the current drawing path, so a form that draws itself is not entered again.
		/// </summary>
		private System.Collections.Generic.HashSet<Int32> _formPath = new System.Collections.Generic.HashSet<Int32>();

		public PageScanner(ImageOperation container) {
			this.Owner = container;
			// The operator filter handed to woo is the operator also handled in ProcessElement,
			// plus the two operator sets from bpe.bpg.
			System.Collections.Generic.List<string> filter = new System.Collections.Generic.List<string>(new string[] { StringTable.adwg(1990524179) });
			filter.AddRange(bpe.bpg.wqe);
			filter.AddRange(bpe.bpg.wqq);
			this.woo(new System.Collections.Generic.HashSet<string>(filter));
			this.Context = new bsp(container._operation.GetDocument());
			this.Context.xql(true);
			this.Context.xqb(container._operation.GetAutoSize());
			this.Context.xqj(false);
			this.Context.xqh(false);
		}

		/// <summary>
		/// Points the document at the page index, takes the current page object, and returns early
		/// when neither its resources nor its annotations can contain an image. Otherwise it loads
		/// the page streams and walks the page content, then each annotation stream.
		/// </summary>
		public void ProcessEntry(Int32 pageIndex, PageLayer[] pageContents) {
			Document3 document = this.Context.xpw();
			document.anse = pageIndex;
			this.CurrentObject = (Page2)document.ansl[document.anrm];
			if (this.ShouldSkip(document, this.CurrentObject)) return;
			ContentStream[] streams = pageContents;
			this.Context.xqu(pageIndex, streams);
			this.__n91d8d0a7e197b4849434f9eb(this.CurrentObject, this.Context.xqm()[this.CurrentObject]);
			if (this.Context.xqc()) {
				foreach (Annotation3 annotation in this.CurrentObject.GetAnnotations()) {
					foreach (ContentStream stream in this.Context.xqp()[annotation]) {
						// Each annotation stream starts from a fresh state stack whose matrix maps
						// the unit square onto the annotation bounds, so page drawing state does
						// not leak into it.
						this.wpe().Clear();
						this.wpe().Push(new bpe.bph());
						this.wpe().Peek().wsi().zck(new AffineMatrix(Rectangle2.vlw(0d, 0d, 1d, 1d), annotation.Bounds));
						this.__nada43c66e22d6d8f7645b203(stream, this.Context.xqm()[stream]);
					}
					// Resets the stack again after each annotation, so the next annotation or page
					// starts clean.
					this.wpe().Clear();
					this.wpe().Push(new bpe.bph());
				}
			}
		}

		public Boolean ShouldSkip(Document3 document, Page2 page) {
			if (this.HasObjectReference(document, page.amud, this._visited)) {
				return false;
			}
			// Reads CurrentObject for the annotation check, so ProcessEntry must set it before
			// calling this method.
			if (this.Context.xqc() && this.CurrentObject.GetAnnotations().Length != 0) {
				return false;
			}
			return true;
		}

		public Boolean HasObjectReference(Document3 document, Int32 id, System.Collections.Generic.Dictionary<Int32, Boolean> visited) {
			Boolean found;
			DocumentCatalog catalog;
			ParseContext item;
			AtomDictionary objects;
			Boolean known = false;
			if (visited.TryGetValue(id, out known)) {
				return known;
			}
			// Pre-marks the id as false before recursing, so a form that lists itself, directly or
			// through others, reads the cached false instead of recursing forever.
			visited[id] = false;
			catalog = document.ansl.amzx;
			ParseContext current = document.ansl[id];
			AtomDictionary resources = catalog.nxd(Atom.albi(current.amuj, StringTable.adwg(1990524530))) as AtomDictionary;
			objects = catalog.nxd(Atom.albi(resources, StringTable.adwg(1990506439))) as AtomDictionary;
			// With no sub-dictionary the object stays memoized as false.
			if (objects == null) {
				return false;
			}
			using (AtomDictionary.AtomEnumerator enumerator = objects.abzd()) {
				while (enumerator.MoveNext()) {
					System.Collections.Generic.KeyValuePair<string, Atom> kvp = enumerator.Current;
					item = catalog.nxf(kvp.Value);
					found = false;
					if (item is PixMap) {
						found = true;
					}
					if (item is FormXObject) {
						found = this.HasObjectReference(document, item.amud, visited);
					}
					if (found) {
						visited[id] = found;
						return true;
					}
				}
			}
			return false;
		}

		public override void ProcessElement(ParseContext container, AtomList operand, string symbol, Int32 location) {
			// The base call runs first so the graphics state, including the matrix read below,
			// reflects this operator.
			base.ProcessElement(container, operand, symbol, location);
			if (symbol == StringTable.adwg(1990524196)) {
				NameAtom nameAtom = (NameAtom)vb.jxt(operand, location);
				// A missing name operand or an unresolved XObject aborts the walk with an
				// exception rather than skipping the draw.
				if (nameAtom == null) {
					throw new Exception(StringTable.adwg(1990448761));
				}
				qz resource = this.wol().orr(container, ajc.XObject, nameAtom.Text);
				if (resource == null) {
					throw new Exception(StringTable.adwg(1990448818));
				}
				if (resource.iyp() is PixMap) {
					bzc result;
					// Get-or-add keyed by the image's object id, so repeated draws of one image
					// accumulate in a single result.
					if (!this.Owner._results.TryGetValue(resource.iyp().amud, out result)) {
						result = new bzc(this.Owner._operation.GetDocument(), resource.iyp().amud);
						this.Owner._results.Add(resource.iyp().amud, result);
					}
					System.Tuple<Int32, Int32> position = this.Context.xqy(container, operand, location);
					// Turns the operator position into a content stream and an offset within it.
					// The usage records page id, stream id, that offset, the operand position and
					// the current matrix.
					System.Tuple<ContentStream, Int32> stream = this.Context.xqx(container, position.Item1, position.Item2);
					result.zoo(this.CurrentObject.amud, stream.Item1.amud, stream.Item2, position.Item2, this.wpd().wsi().zcd());
				}
				if (resource.iyp() is FormXObject) {
					FormXObject form = (FormXObject)resource.iyp();
					// Add fails when the form is already on the current drawing path, which skips
					// self-drawing forms. The finally removes it again, so the same form can still
					// be drawn later from a sibling path.
					if (this._formPath.Add(form.amud)) {
						try {
							this.Context.xqw(form);
							this.__nada43c66e22d6d8f7645b203(form, this.Context.xqm()[form]);
						}
						finally {
							this._formPath.Remove(form.amud);
						}
					}
				}
				return;
			}
			if (symbol == StringTable.adwg(1990524179)) {
				// For the other filtered operator, the dictionary named by the current state is
				// looked up. Its form entry is walked only when xqv reports false for that form.
				AtomDictionary shadingDict = container.nxd(this.wpd().wtr()) as AtomDictionary;
				if (shadingDict != null) {
					FormXObject form = container.nxf(Atom.albi(shadingDict, StringTable.adwg(1990524654))) as FormXObject;
					if (form != null && !this.Context.xqv(form)) {
						this.Context.xqw(form);
						this.__nada43c66e22d6d8f7645b203(form, this.Context.xqm()[form]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Scans cached content as text lines rather than parsed operators. Each matching line is
	/// either an image usage with quoted attributes or a form reference that is expanded
	/// recursively with a composed matrix.
	/// </summary>
	private struct CacheScanner {
		private ImageOperation _owner;
		private Page2 _page;

		/// <summary>
		/// Forms currently being expanded, created lazily and used like a stack to stop a form from
		/// re-entering itself.
		/// </summary>
		private System.Collections.Generic.List<Int32> _visitedForms;

		public CacheScanner(ImageOperation container) {
			this._owner = container;
			this._page = null;
			this._visitedForms = null;
		}

		public void ParseEntries(PageContents.CacheEntry entry) {
			// Clears the cached page because each entry can belong to a different page ordinal.
			this._page = null;
			this.Parse(entry, null);
		}

		/// <summary>
		/// Returns how many image usages were recorded from this entry, including those from nested
		/// forms. The parent uses that count to decide whether to drop a form from the visited
		/// list.
		/// </summary>
		private Int32 Parse(PageContents.CacheEntry entry, AffineMatrix transform) {
			Int32 count = 0;
			string line;
			Int32 start;
			Int32 end;
			ParseContext form;
			aem contents;
			System.IO.TextReader reader = entry.one.mhb();
			try {
				while ((line = reader.ReadLine()) != null) {
					start = NumberParser.gda(line, 0);
					// Lines with no usable start position are ignored.
					if (start < 0) {
						continue;
					}
					// The bounds check comes before reading the character after the six-character
					// tag, so a short line cannot index past its end.
					if (((start + 6) < line.Length) && string.CompareOrdinal(line, start, StringTable.adwg(1990448886), 0, 6) == 0 && NumberParser.gcz(line[start + 6])) {
						try {
							Int32 id = 0;
							start = line.IndexOf(StringTable.adwg(1990448891));
							// Lines without the id attribute are skipped, and an unparsable id
							// becomes 0.
							if (start >= 0) {
								start = line.IndexOf('"', start) + 1;
								end = line.IndexOf('"', start);
								Int32.TryParse(line.Substring(start, end - start), out id);
							}
							else continue;

							// Each attribute's value is taken between the next two quotes. A
							// missing attribute or quote throws, and the catch below drops just
							// this line.
							start = line.IndexOf(StringTable.adwg(1990448407));
							start = line.IndexOf('"', start) + 1;
							end = line.IndexOf('"', start);
							string matrixText = line.Substring(start, end - start);

							start = line.IndexOf(StringTable.adwg(1990448422));
							start = line.IndexOf('"', start) + 1;
							end = line.IndexOf('"', start);
							string streamIdText = line.Substring(start, end - start);
							Int32 streamId = 0;
							Int32.TryParse(streamIdText, out streamId);

							start = line.IndexOf(StringTable.adwg(1990448434));
							start = line.IndexOf('"', start) + 1;
							end = line.IndexOf('"', start);
							string streamPositionText = line.Substring(start, end - start);
							Int32 streamPosition = 0;
							Int32.TryParse(streamPositionText, out streamPosition);

							start = line.IndexOf(StringTable.adwg(1990448458));
							start = line.IndexOf('"', start) + 1;
							end = line.IndexOf('"', start);
							string operandPositionText = line.Substring(start, end - start);
							Int32 operandPosition = 0;
							Int32.TryParse(operandPositionText, out operandPosition);

							bzc result;
							if (!this._owner._results.TryGetValue(id, out result)) {
								result = new bzc(this._owner._operation.GetDocument(), id);
								this._owner._results.Add(id, result);
							}
							AffineMatrix matrix = new AffineMatrix(matrixText);
							// The line's own matrix is composed with the accumulated transform of
							// enclosing forms; top-level entries pass null and keep their own
							// matrix.
							if (transform != null) {
								matrix.zck(transform);
							}
							// The entry ordinal serves as the page id of the usage.
							result.zoo(entry.Ordinal, streamId, streamPosition, operandPosition, matrix);
							count++;
							continue;
						}
						catch {
							continue;
						}
					}
					if (((start + 4) < line.Length) && string.CompareOrdinal(line, start, StringTable.adwg(1990448482), 0, 4) == 0 && NumberParser.gcz(line[start + 4])) {
						if ((end = line.IndexOf(StringTable.adwg(1990448501))) >= 0) {
							string href;
							// GetReference returns null when the quoted value does not end in the
							// expected marker, and the line is then ignored.
							if ((href = GetReference(line, end)) != null) {
								try {
									start = line.IndexOf(StringTable.adwg(1990448422));
									start = line.IndexOf('"', start) + 1;
									end = line.IndexOf('"', start);
									string formIdText = line.Substring(start, end - start);
									Int32 formId = 0;
									Int32.TryParse(formIdText, out formId);
									System.Tuple<ParseContext, Atom> tuple = this._owner._operation.FindTuple(entry.Ordinal, formId, StringTable.adwg(1990482679), href);
									form = null;
									contents = null;
									if (tuple != null) {
										if (this._page == null) {
											// Loaded at most once per entry, on the first form
											// reference that resolves.
											this._page = (Page2)this._owner._operation.GetDocument().ansl[entry.Ordinal];
										}
										// Goes from the tuple's atom to a dictionary, then to a
										// sub-dictionary, and takes its form entry. A null at any
										// step leaves the form unresolved.
										AtomDictionary dict = this._page.nxd(tuple.Item2) as AtomDictionary;
										if (dict != null) {
											dict = this._page.nxd(dict[StringTable.adwg(1990524662)]) as AtomDictionary;
										}
										if (dict != null) {
											form = this._page.nxf(dict[StringTable.adwg(1990524654)]);
										}
										// Only a FormXObject whose id differs from the referencing
										// stream's id, and which is not already being expanded,
										// gets its contents loaded.
										if ((form is FormXObject) && form.amud != formId) {
											if (this._visitedForms == null || !this._visitedForms.Contains(form.amud)) {
												contents = this._page.nwj.alux(but.yir, new BitFlags(false, false, false, true, false).bits, form.amud, 1048576);
											}
										}
									}
									// Empty or missing contents are not expanded.
									if (contents != null && contents.mgt() > 0L) {
										start = line.IndexOf(StringTable.adwg(1990448407));
										start = line.IndexOf('"', start) + 1;
										end = line.IndexOf('"', start);
										string matrixText = line.Substring(start, end - start);
										if (this._visitedForms == null) {
											this._visitedForms = new System.Collections.Generic.List<Int32>();
										}
										// The index is taken before Add, so RemoveAt below removes
										// exactly this form. A form whose nesting records nothing
										// stays listed and is not expanded again by this scanner.
										Int32 id = this._visitedForms.Count;
										this._visitedForms.Add(form.amud);
										AffineMatrix matrix = new AffineMatrix(matrixText);
										if (transform != null) {
											matrix.zck(transform);
										}
										// Recurses with the same page ordinal and the composed
										// matrix, so nested usages land on the same page with
										// their full transform.
										Int32 nested = this.Parse(new PageContents.CacheEntry(entry.Ordinal, contents), matrix);
										if (nested > 0) {
											this._visitedForms.RemoveAt(id);
											count += nested;
										}
									}
								}
								catch {
								}
							}
						}
					}
				}
			}
			finally {
				// Disposes the reader even when a line throws out of the loop.
				if (reader != null) {
					((IDisposable)reader).Dispose();
				}
			}
			return count;
		}

		/// <summary>
		/// Reads the quoted value after position. It requires at least three characters ending in
		/// the two-character marker, where the character before that marker must not pass gcx. It
		/// then steps back over characters passing gcv, then over characters passing gcx, drops one
		/// leading slash, and returns the text in between.
		/// </summary>
		private static string GetReference(string line, Int32 position) {
			Int32 start = line.IndexOf('"', position) + 1;
			position = line.IndexOf('"', start);
			if (((position - start) < 3) || string.CompareOrdinal(line, position - 2, StringTable.adwg(1990524179), 0, 2) != 0 || NumberParser.gcx(line[position - 3])) {
				return null;
			}
			position = position - 3;
			for (; (position - 1) > start; position--) {
				if (!NumberParser.gcv(line[position - 1])) {
					break;
				}
			}
			Int32 begin = position - 1;
			for (; begin > start; begin--) {
				if (!NumberParser.gcx(line[begin])) {
					break;
				}
			}
			if (position > begin && line[begin] == '/') {
				begin++;
			}
			return line.Substring(begin, position - begin);
		}
	}

} // End of type ImageOperation

/// <summary>
/// A number atom.
/// </summary>
[Category("Component")]
sealed internal class AtomValue : Atom, IEquatable<AtomValue>, IComparable<AtomValue> {
	/// <summary>
	/// Wraps existing atom data without changing it.
	/// </summary>
	internal AtomValue(AtomData a) :base(a) {}

	/// <summary>
	/// Create a number atom.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom.")]
	public AtomValue() {
		// Creates number-kind data with no value stored.
		this.alay = AtomData.alzm(AtomKind2.Number);
	}

	/// <summary>
	/// Create a number atom from an integer.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom from an integer.")]
	public AtomValue(Int32 sdValue) {
		this.alay = AtomData.alzm(AtomKind2.Number);
		// Integer and long values are stored under KeyHash10 and real values under KeyHash11, each
		// at index 0.
		this.alay.alzx(KeyHashes.KeyHash10, 0, sdValue);
		// Keeps this atom reachable until the write to its data has finished.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Create a number atom from a long.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom from a long.")]
	public AtomValue(Int64 snValue) {
		this.alay = AtomData.alzm(AtomKind2.Number);
		this.alay.alzz(KeyHashes.KeyHash10, 0, snValue);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Create a number atom from a floating point value.
	/// </summary>
	[Category("Settings")]
	[Description("Create a number atom from a floating point value.")]
	public AtomValue(double fValue) {
		this.alay = AtomData.alzm(AtomKind2.Number);
		this.alay.amab(KeyHashes.KeyHash11, 0, fValue);
		GC.KeepAlive(this);
	}
	
	/// <summary>
	/// The integer value of the number.
	/// </summary>
	[Category("Settings")]
	[Description("The integer value of the number.")]
	public Int32 IntegerValue { set { this.alay.alzx(KeyHashes.KeyHash10, 0, value); GC.KeepAlive(this); } }

	/// <summary>
	/// The integer value of the number.
	/// </summary>
	[Category("Settings")]
	[Description("The integer value of the number.")]
	public Int64 LongValue { set { this.alay.alzz(KeyHashes.KeyHash10, 0, value); GC.KeepAlive(this); } }

	/// <summary>
	/// The floating point value of the number.
	/// </summary>
	[Category("Settings")]
	[Description("The floating point value of the number.")]
	public double RealValue { set { this.alay.amab(KeyHashes.KeyHash11, 0, value); GC.KeepAlive(this); } }

	/// <summary>
	/// Whether the number was last assigned in integer rather than real format.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the number was last assigned in integer rather than real format.")]
	public Boolean IsIntegerFormat { get; }

	/// <summary>
	/// Whether the number is representable as a 32 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the number is representable as a 32 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.")]
	public Boolean FitsInt32 { get; }

	/// <summary>
	/// Whether the number is representable as a 64 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.
	/// </summary>
	[Category("Settings")]
	[Description("Whether the number is representable as a 64 bit integer. Real numbers may not be representable if they have floating point values or if they are too large or small.")]
	public Boolean FitsInt64 { get; }

	/// <summary>
	/// Test whether the two NumAtoms are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two NumAtoms are the same.")]
	public Boolean Equals(AtomValue other) { return base.Equals((Atom)other); }
	/// <summary>
	/// Ordering is delegated entirely to the base atom comparison.
	/// </summary>
	public Int32 CompareTo(AtomValue other) { return base.CompareTo(other); }

	/// <summary>
	/// Convert a floating point value to a string.
	/// </summary>
	[Category("Settings")]
	static public string FormatNumber(double d) {
		if (Double.IsNaN(d) || Double.IsInfinity(d)) {
			// NaN and infinities are written as zero.
			d = 0;
		}
		// Values strictly between minus and plus the engine minimum, zero included, format as a
		// fixed table string.
		if (d > -EngineSettings.GetMinValue() && d < EngineSettings.GetMinValue()) {
			return StringTable.adwg(1990523847);
		}
		// Values from the engine maximum up to, but not including, the default value get a second
		// fixed string.
		if (d >= EngineSettings.GetMaxValue() && d < EngineSettings.GetDefaultValue()) {
			return StringTable.adwg(1990500549);
		}
		// Everything else uses the engine's format string with invariant culture, so the decimal
		// separator does not depend on the machine locale.
		return d.ToString(EngineSettings.GetLabel(), System.Globalization.NumberFormatInfo.InvariantInfo);
	}
} // End of type AtomValue
