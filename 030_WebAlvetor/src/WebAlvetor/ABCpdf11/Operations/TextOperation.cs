/*
 * Extracts plain text from a document's per-page XML text markup. HandlePage parses each page into
 * Atom lists, tracking content scopes, structure elements and marked-content sequences, and caches
 * them in m_dicAtoms the first time text is requested. ReadFrags turns the cached atoms into
 * TextFragments, filtered by the requested pages and selection shapes, and sorts them unless the
 * geometry is Absolute. GetText(List) then joins the fragments with separators, applies character
 * replacements, rejoins hyphenated words and records each fragment's output index. GetFragments
 * depends on that recorded index, so GetText must run before it. The setters and GetText(ranges,
 * pages) clear the m_frags cache when an input that shapes fragments changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Drawing;
using System.Xml;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// This class provides the properties and methods used to invoke 
	/// the text extraction.
	/// </summary>
	[Category("Component")]
	internal sealed class TextOperation {
		// object state
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IDictionary<char, string> m_replacements = new SortedList<char, string>();
		/// <summary>
		/// Passed to TextFragment spacing tests when deciding whether adjacent fragments are
		/// separated by a space or a line break.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double m_breakMultiple = 0.15;
		/// <summary>
		/// Threshold multiple passed with m_spitChar to the same spacing tests; changing it clears
		/// the fragment cache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double m_spitThresh = 1;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char m_spitChar = ' ';
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_fixHyphens = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_columns = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc m_doc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		TextExtractionGeometry m_geometry;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		double m_rad = 0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_optimize = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_optimizeAlt = true;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_markedContentSequences;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool m_customElements;
		/// <summary>
		/// Lowest and highest replacement keys, filled by PrepareTokenizer and used by Tokenize as
		/// a cheap pre-check before running the full replacement pass.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char m_replacementsMin = (char)0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		char m_replacementsMax = (char)0;
		/// <summary>
		/// Selections and pages of the last request. Null means no filter, and GetText compares new
		/// requests against these to decide whether m_frags can be reused.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SelectionGeometry[] m_selections = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int[] m_pages = null;
		/// <summary>
		/// Parsed atoms per page key. The shown code builds this once per instance and never resets
		/// it, so parse settings only matter before the first extraction.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		SortedDictionary<int, List<Atom>> m_dicAtoms = null;
		/// <summary>
		/// Cached fragments for the current selections and settings; null forces ReadFrags to
		/// rebuild them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		List<TextFragment> m_frags = null;


		/// <summary>
		/// Construct from master.
		/// </summary>
		/// <param name="m">master</param>
		[Category("Settings")]
		[Description("TextOperation constructor.")]
		public TextOperation(XpsExtractor m) {
			// The Doc is built from the extractor; of its tracking flags, only text and
			// content-scope tracking are switched on.
			m_doc = new Doc(m);
			m_doc.m_trackLinks = false;
			m_doc.m_trackRgns = false;
			m_doc.m_trackText = true;
			m_doc.m_trackCC = true;

			// Default replacement table maps typographic quotes, primes, dashes and ligatures to
			// ASCII. Add throws on a duplicate key, so each key appears once.
			m_replacements.Add('‘', "'");
			m_replacements.Add('’', "'");
			m_replacements.Add('‚', "'");
			m_replacements.Add('‛', "'");
			m_replacements.Add('′', "'");
			m_replacements.Add('‵', "'");
			m_replacements.Add('“', "\"");
			m_replacements.Add('”', "\"");
			m_replacements.Add('„', "\"");
			m_replacements.Add('‟', "\"");
			m_replacements.Add('″', "\"");
			m_replacements.Add('‶', "\"");
			m_replacements.Add('‐', "-");
			m_replacements.Add('‑', "-");
			m_replacements.Add('‒', "-");
			m_replacements.Add('–', "-");
			m_replacements.Add('—', "-");
			m_replacements.Add('―', "-");
			m_replacements.Add('ﬀ', "ff");
			m_replacements.Add('ﬁ', "fi");
			m_replacements.Add('ﬂ', "fl");
			m_replacements.Add('ﬃ', "ffi");
			m_replacements.Add('ﬄ', "ffl");
			m_replacements.Add('ﬅ', "st");
			m_replacements.Add('ﬆ', "st");
		}

		#region Methods

		/// <summary>
		/// With both optimize flags off, HandlePage builds eStack and skips atoms nested inside
		/// ACTUALTEXT or LOC sequences. Markdown output is set on the Doc, not on this object.
		/// </summary>
		internal static string GetText(XpsExtractor m, bool bMarkdown) {
			TextOperation obj = new TextOperation(m);
			obj.Doc.m_optimize = false;
			obj.Optimize = false;
			obj.Doc.m_isMarkdown = bMarkdown;
			obj.OptimizeAlt = false;
			obj.Doc.m_owner = m.Owner;
			return obj.GetText();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets and sets the document to operate on.
		/// </summary>
		public Doc Doc {
			get { return m_doc; }
			set { m_doc = value; }
		}

		/// <summary>
		/// Gets and sets the extraction geometry.
		/// </summary>
		public TextExtractionGeometry Geometry {
			get { return m_geometry; }
			set { m_geometry = value; }
		}

		/// <summary>
		/// Gets or sets the break multiple.
		/// The default is 0.15.
		/// </summary>
		public double BreakMultiple {
			get { return m_breakMultiple; }
			set { m_breakMultiple = value; }
		}

		/// <summary>
		/// Gets or sets the space threshold multiple.
		/// The default is 1.
		/// </summary>
		public double SpitThresh {
			get { return m_spitThresh; }
			set {
				// A changed value clears m_frags, so the next extraction rebuilds fragments with
				// the new setting.
				if (m_spitThresh != value) {
					m_frags = null;
				}
				m_spitThresh = value;
			}
		}

		/// <summary>
		/// Gets or sets the splitting character used when creating text. The default is ' ' (space).
		/// </summary>
		public char SpitChar {
			get { return m_spitChar; }
			set {
				if (m_spitChar != value) {
					m_frags = null;
				}
				m_spitChar = value;
			}
		}

		/// <summary>
		/// Whether words hyphenated at the end of a line should be rejoined. The default is true.
		/// </summary>
		public bool FixHyphens {
			get { return m_fixHyphens; }
			set { m_fixHyphens = value; }
		}

		/// <summary>
		/// Gets or sets the columns setting. The default is true.
		/// </summary>
		public bool Columns {
			get { return m_columns; }
			set {
				if (m_columns != value) {
					m_frags = null;
				}
				m_columns = value;
			}
		}

		/// <summary>
		/// Gets or sets the rotation used when testing characters against selections.
		/// </summary>
		public double Rotation {
			get { return m_rad; }
			set { m_rad = value; }
		}

		/// <summary>
		/// Gets or sets the optimize setting. The default is true.
		/// </summary>
		public bool Optimize {
			get { return m_optimize; }
			set { m_optimize = value; }
		}

		/// <summary>
		/// Gets or sets the alternate optimize setting. The default is true.
		/// </summary>
		public bool OptimizeAlt {
			get { return m_optimizeAlt; }
			set { m_optimizeAlt = value; }
		}

		/// <summary>
		/// Whether marked content sequences should be tracked, and attributes captured.
		/// </summary>
		internal bool MarkedContentSequences {
			get { return m_markedContentSequences; }
			set {
				if (m_markedContentSequences != value) {
					m_frags = null;
				}
				m_markedContentSequences = value;
			}
		}

		/// <summary>
		/// Whether custom element information should be tracked.
		/// </summary>
		public bool CustomElements {
			get { return m_customElements; }
			set { m_customElements = value; }
		}

		/// <summary>
		/// Gets the class Dictionary to use for letter replacements.
		/// </summary>
		public IDictionary<char, string> Replacements {
			get { return m_replacements; }
			set { m_replacements = value; }
		}

		/// <summary>
		/// Gets the text of all pages.
		/// </summary>
		public string GetText() {
			// Null selections and null pages mean every atom on every page is included.
			return GetText(null, null);
		}

		/// <summary>
		/// Gets the text within the selection on the specified page.
		/// </summary>
		public string GetText(SelectionGeometry ranges, int page) {
			// A null range becomes no selection filter, while the single page is still wrapped so
			// only that page is read.
			return GetText(ranges == null ? null : new SelectionGeometry[] { ranges }, new int[] { page });
		}

		/// <summary>
		/// Gets the text within the selections on the specified pages.
		/// </summary>
		public string GetText(SelectionGeometry[] ranges, int[] pages) {
			// Both flags start true so that when neither the request nor the cache has values, the
			// cached fragments are reused.
			bool isSameRanges = true;
			bool isSamePages = true;

			if (ranges != null || m_selections != null) {
				int len0 = m_selections == null ? 0 : m_selections.Length;
				int len1 = ranges == null ? 0 : ranges.Length;
				isSameRanges = len0 == len1;
				if (isSameRanges) {
					for (int i = 0; i < len0; i++) {
						// Elements match by reference or by Equals, so an equal but distinct
						// selection object still counts as unchanged.
						isSameRanges = ReferenceEquals(m_selections[i], ranges[i]) || m_selections[i].Equals(ranges[i]);
						if (!isSameRanges) {
							break;
						}
					}
				}
				// An empty array and null both mean no filter; storing null keeps later length
				// checks and ReadFrags' null tests consistent.
				if (isSameRanges && len1 == 0) {
					ranges = null;
				}
			}

			if (pages != null || m_pages != null) {
				int len0 = m_pages == null ? 0 : m_pages.Length;
				int len1 = pages == null ? 0 : pages.Length;
				isSamePages = len0 == len1;
				if (isSamePages) {
					for (int i = 0; i < len0; i++) {
						isSamePages = m_pages[i] == pages[i];
						if (!isSamePages) {
							break;
						}
					}
				}
				if (isSamePages && len1 == 0) {
					pages = null;
				}
			}

			// Only fragments and replacement bounds are reset. The parsed atoms stay, because
			// parsing does not depend on the selection.
			if (!isSameRanges || !isSamePages) {
				m_frags = null;
				m_replacementsMin = (char)0;
				m_replacementsMax = (char)0;
				m_selections = ranges;
				m_pages = pages;
			}
			return GetTextInternal();
		}

		/// <summary>
		/// Lazily parses every page of m_doc.Text once, builds fragments if the cache is empty,
		/// then joins them into the final string.
		/// </summary>
		internal string GetTextInternal() {
			if (m_doc == null) {
				throw ExceptionMaker.NullReference(new NullReferenceException("Doc must be specified before retrieving text."));
			}

			if (m_dicAtoms == null) {
				m_dicAtoms = new SortedDictionary<int, List<Atom>>();
				foreach (KeyValuePair<int, Doc.PageText> p in m_doc.Text) {
					HandlePage(p.Key, p.Value);
				}
			}
						
			if (m_frags == null) {
				ReadFrags();
			}

			return GetText(m_frags);
		}

		/// <summary>
		/// When there are no selections and columns is on, every atom on a wanted page becomes one
		/// whole fragment, including atoms with empty text. Otherwise, each atom is tested against
		/// the selections and may be split into runs of selected characters.
		/// </summary>
		void ReadFrags() {
			HashSet<int> pages = m_pages != null ? new HashSet<int>(m_pages) : null;

			m_frags = new List<TextFragment>();

			bool isAllSelections = m_selections == null || m_selections.Length == 0;
			if (isAllSelections && m_columns) {
				foreach (KeyValuePair<int, List<Atom>> pair in m_dicAtoms) {
					if (pages == null || pages.Contains(pair.Key)) {
						foreach (Atom a in pair.Value) {
							TextFragment frag = new TextFragment(a);
							m_frags.Add(frag);
						}
					}
				}
			} else {
				// A non-zero rotation switches to sampling points inside a narrower box. For
				// example, m_rad 0.2 gives half 0.1, so x runs 0.4 to 0.6 and y runs 0.2 to 0.4.
				bool isXPoints = Math.Abs(m_rad) > 0.0001;
				float x0 = 0f;
				float y0 = 1f;
				float x1 = 0f;
				float y1 = 0f;
				if (isXPoints) {
					float half = (float)(m_rad / 2);
					y0 = 0.3f - half;
					y1 = 0.3f + half;
					x0 = 0.5f - half;
					x1 = 0.5f + half;
				}
				foreach (KeyValuePair<int, List<Atom>> pair in m_dicAtoms) {
					if (pages == null || pages.Contains(pair.Key)) {
						foreach (Atom atom in pair.Value) {
							if (atom.Char.Length != 0) {
								// With columns off, an atom inside a content scope cannot take the
								// whole-fragment shortcut, and each of its characters must also
								// lie within the fragment itself.
								bool isUsingCC = m_columns || atom.CC == null;
								TextFragment frag = new TextFragment(atom);
								// isSALL becomes true when any selection contains the fragment
								// rectangle. isATP holds that selection's Optimized answer, and
								// the loop stops at the first selection that answers true.
								bool isSALL = isAllSelections;
								bool isATP = isAllSelections;
								if (!isAllSelections) {
									foreach (SelectionGeometry s in m_selections) {
										if (s != null && s.Contains(frag.Rectangle)) {
											isSALL = true;
											isATP = s.Optimized(frag.Rectangle);
											if (isATP) {
												break;
											}
										}
									}
								}
								if (isSALL) {
									if (isATP && isUsingCC) {
										m_frags.Add(frag);
									} else {
										PointF[] points = isXPoints ? frag.GetPoints(x0, x1, y0, y1) : frag.GetPoints();
										// Points are split evenly by integer division. For
										// example, 8 points for a 2-character atom gives 4 points
										// per character.
										int ptsPerChr = points.Length / atom.Char.Length;
										bool[] isOn = new bool[atom.Char.Length];
										if (isAllSelections) {
											for (int i = 0; i < isOn.Length; i++) {
												isOn[i] = true;
											}
										} else {
											// A character is on when all of its points fall inside
											// at least one selection, combined with OR across the
											// selections.
											foreach (SelectionGeometry s in m_selections) {
												if (s != null) {
													for (int i = 0; i < isOn.Length; i++) {
														bool isIn = true;
														for (int j = 0; j < ptsPerChr; j++) {
															isIn = isIn && s.Contains(points[i * ptsPerChr + j]);
															if (!isIn) {
																break;
															}
														}
														isOn[i] = isOn[i] | isIn;
													}
												}
											}
										}
										if (!isUsingCC) {
											for (int i = 0; i < isOn.Length; i++) {
												if (isOn[i]) {
													for (int j = 0; j < ptsPerChr; j++) {
														isOn[i] = isOn[i] && frag.Contains(points[i * ptsPerChr + j]);
														if (!isOn[i]) {
															break;
														}
													}
												}
											}
										}
										bool isFound = false;
										for (int i = 0; i < isOn.Length; i++) {
											isFound = isFound || isOn[i];
										}
										// Emits one fragment per run of consecutive selected
										// characters. For example, isOn [F,T,T,F,T] gives length
										// 4: the first run stops at k=3 and steps back to 2,
										// giving fragment (1,2); then j moves to 4, and because
										// isOn[4] is true, fragment (4,1) is emitted.
										if (isFound) {
											int j = 0;
											int length = isOn.Length - 1;
											do {
												while (j < length && !isOn[j]) {
													j++;
												}
												int k;
												for (k = j; k < length && isOn[k]; k++) {
												}
												if (!isOn[k] && k > j) {
													k--;
												}
												if (isOn[j]) {
													m_frags.Add(new TextFragment(atom, j, k - j + 1));
												}
												j = k + 1;
											} while (j < length);
										}
									}
								}
							}
						}
					}
				}
			}

			// Absolute geometry keeps atom order. Other modes sort rows with a tolerance of 1
			// unit, and VisualRelative orders within a row by Left rather than X.
			if (m_geometry != TextExtractionGeometry.Absolute) {
				SortAtoms(m_frags, 1, m_geometry != TextExtractionGeometry.VisualRelative);
			}
		}

		/// <summary>
		/// Higher Y sorts first. Y values within epsilon count as one row, so 100 and 99.5 tie and
		/// fall through to the horizontal test. That test orders by descending X when isUseX is
		/// true, or by ascending Left otherwise.
		/// </summary>
		static void SortAtoms(List<TextFragment> list, double epsilon, bool isUseX) {
			list.Sort(
				(b, e) => {
					double y = e.Rectangle.Y - b.Rectangle.Y;
					if (y < -epsilon) return -1;
					if (y > epsilon) return +1;
					double x = isUseX ? e.Rectangle.X - b.Rectangle.X : b.Rectangle.Left - e.Rectangle.Left;
					if (x < -epsilon) return -1;
					if (x > epsilon) return +1;
					return 0;
				}
			);
		}

		/// <summary>
		/// Streams the page markup. CD sets the current descriptor, IE records structure elements,
		/// CC opens and closes nested scopes, Atom creates atoms tagged with the current scope and
		/// marked content, and Cmd tracks marked sequences and ACTUALTEXT/LOC depth.
		/// </summary>
		void HandlePage(int num, Doc.PageText text) {
			XmlReader xr = null;
			try {
				using (var tr = text.Text.GetTextReader()) {

					XmlReaderSettings settings = new XmlReaderSettings();
					settings.ConformanceLevel = ConformanceLevel.Fragment;
					settings.IgnoreWhitespace = true;
					settings.IgnoreComments = true;
					xr = XmlReader.Create(tr, settings);

					Atom ai;
					List<Atom> aiColl = new List<Atom>();
					// The list is registered before parsing, so a page with no atoms still has an
					// entry.
					m_dicAtoms[num] = aiColl;

					Dictionary<string, StructureElement> dicElements = new Dictionary<string, StructureElement>();
					ContentScope scope = null;
					ContentDescriptor descriptor = null;
					MarkedContent mc = null;
					Stack<MarkedContent> mcStack = new Stack<MarkedContent>();

					// Command keys in this set may occur inside an open sequence without ending
					// it. Any other key ends the open sequence and marks it ignored.
					HashSet<string> setSuffix = m_markedContentSequences ? new HashSet<string>("Span,THead,LBody,TFoot,Figure".Split(',')) : null;
					
					// eStack exists only when either optimize flag is off; it drives the lokAcc
					// and lokStr depth counters below.
					Stack<Elem> eStack = m_optimize && m_optimizeAlt ? null : new Stack<Elem>();

					int lokAcc = 0;
					int lokStr = 0;
					
					while (xr.Read()) {
						if (xr.Name.Equals("CD", StringComparison.InvariantCultureIgnoreCase)) {
							if (xr.NodeType == XmlNodeType.Element) {
								descriptor = new ContentDescriptor(xr.GetAttribute("C"));
								descriptor.RestoreLines();
							}
						} else if (xr.Name.Equals("Atom", StringComparison.InvariantCultureIgnoreCase)) {
							// Skips atoms while inside an open ACTUALTEXT sequence (lokAcc) or LOC
							// sequence (lokStr), depending on which flag is off.
							if (!m_optimize && lokAcc > 0) {
								continue;
							}

							if (!m_optimizeAlt && lokStr > 0) {
								continue;
							}

							if (xr.NodeType != XmlNodeType.Element) {
								continue;
							}

							ai = new Atom();
							ai.Doc = m_doc;
							ai.Num = text.PageNumber;
							ai.File = xr.GetAttribute("FILE");
							ai.Href = xr.GetAttribute("URL");
							ai.Value = xr.GetAttribute("VAL");
							if (m_customElements) {
								ai.Language = xr.GetAttribute("LANG");
							}
							ai.BoundingBox = xr.GetAttribute("Q");
							ai.Unicode = xr.GetAttribute("UNI");
							ai.Tag = xr.GetAttribute("TAG");
							ai.Angle = xr.GetAttribute("CW");
							ai.CC = scope;
							ai.State = mc;

							// If the first child is an L element, each L sibling overwrites the
							// file, box and origin on ai and is stored as a separate copied Atom.
							// Otherwise, the child's value is the atom's text.
							if (xr.Read()) {
								if (xr.Name.Equals("L", StringComparison.InvariantCultureIgnoreCase)) {
									ai.Children = new List<Atom>();
									do {
										ai.File = xr.GetAttribute("FILE");
										ai.BoundingBox = xr.GetAttribute("Q");
										ai.Origin = xr.GetAttribute("BL");
										ai.Order = ai.Children.Count;
										ai.Char = xr.ReadString();
										var ai2 = new Atom(ai);
										ai2.Children.Add(ai2);
										aiColl.Add(ai2);
										if (mc != null) {
											mc.Atoms.Add(ai2);
										}
									} while (xr.ReadToNextSibling("L"));
								} else {
									ai.Char = xr.Value;
									aiColl.Add(ai);
									if (mc != null) {
										mc.Atoms.Add(ai);
									}
								}
							}
						} else if (xr.Name.Equals("IE", StringComparison.InvariantCultureIgnoreCase)) {
							if (xr.NodeType == XmlNodeType.Element) {
								StructureElement ele = new StructureElement();
								ele.Doc = m_doc;
								ele.Num = text.PageNumber;
								ele.Descriptor = descriptor;
								ele.BoundingBox = xr.GetAttribute("Q");
								// Steps past any ATTR blocks by reading to the next ATTR-named
								// node, which closes the block, and then one more node. VAL and
								// ACTUAL are then read from the node reached.
								xr.Read();
								while (xr.Name.Equals("ATTR", StringComparison.InvariantCultureIgnoreCase)) {
									xr.Read();
									while (!xr.Name.Equals("ATTR", StringComparison.InvariantCultureIgnoreCase)) {
										xr.Read();
									}
									xr.Read();
								}
								ele.Val = xr.GetAttribute("VAL");
								ele.Actual = xr.GetAttribute("ACTUAL");
								xr.Read();
								// The key takes the same form as the IE attribute that CC elements
								// read, letting a later CC attach this element to its scope.
								dicElements["CC" + ele.BoundingBox + "IE"] = ele;
							}
						} else if (xr.Name.Equals("CC", StringComparison.InvariantCultureIgnoreCase)) {
							if (xr.NodeType == XmlNodeType.Element) {
								string val = xr.GetAttribute("IE");
								StructureElement element = null;
								dicElements.TryGetValue(val, out element);
								// Scopes form a parent chain. An element opens a child of the
								// current scope, and its end tag restores the parent.
								scope = new ContentScope(scope);
								scope.Element = element;
							} else if (xr.NodeType == XmlNodeType.EndElement && scope != null) {
								scope = scope.Parent;
							}
						} else if (m_markedContentSequences || eStack != null) {
							if (xr.Name.Equals("Cmd", StringComparison.InvariantCultureIgnoreCase)) {
								if (xr.NodeType == XmlNodeType.Element) {
									string t = xr.GetAttribute("T");
									if (t != null) {
										if (m_markedContentSequences) {
											// BDC opens a sequence and EMC closes it. While one is
											// open, a command whose Doc.GetKey result is outside
											// setSuffix also closes it and flags it Ignore.
											bool us = t == "BDC";
											bool ue = t == "EMC";
											bool ignore = false;
											if (mc != null && ue == false) {
												string a = Doc.GetKey(t);
												ue = setSuffix.Contains(a) == false;
												ignore = ue;
											}
											if (!us && !ue) {
												continue;
											}
											string uni = xr.GetAttribute("UNI");
											string tag = xr.GetAttribute("TAG");
											if (us) {
												// Nested BDC saves the outer sequence on mcStack.
												// Closing sets mc to null, so the next close pops
												// and finishes the outer sequence; a close with
												// nothing open is dropped.
												if (mc != null) {
													mcStack.Push(mc);
												}
												mc = new MarkedContent();
												mc.Uni = uni;
												mc.Tag = tag;
											} else {
												if (mc == null) {
													if (mcStack.Count > 0) {
														mc = mcStack.Pop();
													} else {
														continue;
													}
												}
												mc.EndTag = tag;
												mc.Ignore = ignore;
												mc = null;
											}
										}
										if (eStack != null) {
											// BMC and DP commands push a record of whether they
											// were ACTUALTEXT and LOC, and EMC pops one, keeping
											// lokAcc and lokStr equal to the open depths.
											bool isBMC = t.EndsWith("BMC");
											bool isDP = t.EndsWith("DP");
											bool isEMC = t.EndsWith("EMC");

											if (isBMC | isDP) {
												bool isACTUALTEXT = t.StartsWith("ACTUALTEXT");
												bool isLOC = isACTUALTEXT && t.Contains("LOC");

												eStack.Push(new Elem(isACTUALTEXT, isLOC));
												if (isACTUALTEXT) {
													lokAcc++;
												}
												if (isLOC) {
													lokStr++;
												}

											} else if (isEMC && eStack.Count > 0) {
												Elem ele = eStack.Pop();
												if (ele.isAt) {
													lokAcc--;
												}
												if (ele.isLo) {
													lokStr--;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			} finally {
				// Closes the reader even when parsing throws.
				if (xr != null) {
					xr.Close();
				}
			}
		}

		/// <summary>
		/// Maps the output range starting at index with the given length back to fragments,
		/// trimming partial ones. For example, a fragment at Index 10 with Length 5 and a request
		/// of 12 and 6 gives start 2 and stop 3, so its characters 2 to 4 are returned. A request
		/// of 8 and 4 gives start -2 and end 2, so its first two characters are returned.
		/// </summary>
		public IList<TextFragment> GetFragments(int index, int length) {
			if (m_frags == null) {
				throw ExceptionMaker.InvalidOperation("GetText must be called before calling GetFragments.");
			}

			TextFragment texFrag = new TextFragment();
			texFrag.SetIndex(index);
			int i = m_frags.BinarySearch(texFrag, new SortByIndex());
			if (i < 0) {
				i = ~i;
			}
			if (i >= m_frags.Count) {
				i = m_frags.Count - 1;
			}
			// Steps back to a fragment that begins before index, because the one found by the
			// binary search may begin after the range start.
			while (i > 0 && m_frags[i].Index >= index) {
				i--;
			}
			List<TextFragment> fragments = new List<TextFragment>();
			for (int j = Math.Max(i, 0); j < m_frags.Count; j++)	{
				// Skips a fragment when the next one also starts before index, so scanning begins
				// at the last fragment that can cover index.
				if (j + 1 < m_frags.Count && m_frags[j + 1].Index < index) {
					continue;
				}

				TextFragment f = m_frags[j];
				int pos = f.Index;
				if (pos > index + length) {
					break;
				}
				int start = index - pos;
				int end = start + length - start;
				if (start < 0) {
					end += start;//intentionally makes end smaller, because we're shifting left
					start = 0;
				}
				int max = f.Length - start;
				int stop = Math.Min(end, max);
				int newIndex = start + f.IndexOffset;
				if (stop > 0) {
					if (newIndex != f.IndexOffset || stop != f.Length) {
						f = new TextFragment(f, newIndex, stop);
					}
					fragments.Add(f);
				}
			}
			return fragments;
		}

		/// <summary>
		/// Groups fragments into lines. The first fragment always starts a selection, and each
		/// later one joins the previous selection unless its relationship to the previous fragment
		/// is NewLine.
		/// </summary>
		public IList<TextSelection> GetSelections(IList<TextFragment> fragments) {
			var selections = new List<TextSelection>();
			TextFragment fragSour = null;
			bool isMarkdown = m_geometry != TextExtractionGeometry.Absolute;
			foreach (TextFragment fragment in fragments) {
				TextFragment.LineState lineState = fragSour == null ? TextFragment.LineState.NewLine : TextFragment.GetRelationship(fragSour, fragment, m_breakMultiple, m_spitThresh, m_spitChar, isMarkdown); 
				if (lineState != TextFragment.LineState.NewLine) {
					selections[selections.Count - 1].Add(lineState, fragment, m_spitChar);
				} else {
					TextSelection selection = new TextSelection();
					selection.Add(TextFragment.LineState.Same, fragment, m_spitChar);
					selections.Add(selection);
				}
				fragSour = fragment;
			}
			return selections;
		}

		/// <summary>
		/// Each fragment's index is set to the output length just before its text is appended. In
		/// Markdown mode, indices are later replaced by md.Lines entries by position, and the list
		/// is re-sorted by index.
		/// </summary>
		internal string GetText(List<TextFragment> fragments) {
			PrepareTokenizer();

			Markdown md;
			string txt;
			StringBuilder sb = new StringBuilder();
			md = null;
			if (m_geometry != TextExtractionGeometry.Absolute) {
				md = new Markdown(Markdown.MarkdownMode.Text, m_geometry == TextExtractionGeometry.VisualRelative ? Markdown.MarkdownSorting.Visual : Markdown.MarkdownSorting.DocumentOrder);
				md.Setup(sb);
				md.Lines = new List<int>();
			}

			int i;

			bool markdownPending = false;
			TextFragment.LineState ls;

			TextFragment lastMark = null;
			foreach (TextFragment m in fragments) {
				txt = Tokenize(m.Text);

				ls = m.GetSpit(lastMark, m_breakMultiple, m_spitThresh, m_spitChar, md != null);
				bool undo = false;
				// Only without Markdown: when a line break follows a mark ending in '-' that is
				// alone or preceded by a letter, the last output character is removed and the
				// fragment joins the same line. For example, "exam-" followed by "ple" yields
				// "example".
				if (md == null && m_fixHyphens && ls == TextFragment.LineState.NewLine) {
					string s = lastMark.Mark.Normalize();
					if (s.EndsWith("-", StringComparison.Ordinal)) {
						if (s.Length <= 1 || char.IsLetter(s[s.Length - 2])) {
							undo = true;
						}
					}
				}
				if (undo) {
					sb.Length = sb.Length - 1;
					ls = TextFragment.LineState.Same;
				}
				// After a rejoin, the dropped line break is restored at the first whitespace of
				// the next same-line fragment. For example, "is good" appends "is" and then starts
				// a new line before "good". A fragment that is not on the same line gets the break
				// at once.
				if (markdownPending) {
					if (markdownPending && ls != TextFragment.LineState.Same) {
						ls = TextFragment.LineState.NewLine;
						markdownPending = false;
					}
					if (markdownPending) {
						for (i = 0; i < txt.Length; i++) {
							if (char.IsWhiteSpace(txt[i])) {
								sb.Append(txt.Substring(0, i));
								txt = txt.Substring(i + 1, txt.Length - i - 1);
								ls = TextFragment.LineState.NewLine;
								markdownPending = false;
								break;
							}
						}
					}
				}
				sb.Append(TextFragment.GetSpitText(ls, m_spitChar));
				m.SetIndex(sb.Length);
				if (md != null) {
					md.Sentence(txt);
				} else {
					sb.Append(txt);
				}
				if (undo) {
					markdownPending = true;
				}
				lastMark = m;
			}
			if (md != null) {
				md.Flush();
				for (i = 0; i < md.Lines.Count; i++) {
					fragments[i].SetIndex(md.Lines[i]);
				}
				fragments.Sort((x, y) => { double index = x.Index - y.Index; return index < 0 ? -1 : index > 0 ? +1 : 0; });
			}
			return sb.ToString();
		}

		/// <summary>
		/// With an empty table, min stays 0xffff and max 0, so Tokenize's range check never
		/// matches.
		/// </summary>
		internal void PrepareTokenizer() {
			if (m_replacements == null) {
				return;
			}

			m_replacementsMin = (char)0xffff;
			m_replacementsMax = (char)0;
			foreach (KeyValuePair<char, string> p in m_replacements) {
				if (p.Key < m_replacementsMin) {
					m_replacementsMin = p.Key;
				}
				if (p.Key > m_replacementsMax) {
					m_replacementsMax = p.Key;
				}
			}
		}

		/// <summary>
		/// The min/max scan is only a pre-filter: a character in range triggers every replacement
		/// over the whole string, so "ﬁle" becomes "file". Strings with no character in range are
		/// returned unchanged.
		/// </summary>
		internal string Tokenize(string text) {
			if (m_replacements == null) {
				return text;
			}

			bool isMatch = false;
			string s = text;
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				isMatch = c >= m_replacementsMin && c <= m_replacementsMax;
				if (isMatch) {
					break;
				}
			}
			if (isMatch) {
				foreach (KeyValuePair<char, string> item in m_replacements) {
					if (item.Value.Length == 1) {
						text = text.Replace(item.Key, item.Value[0]);
					} else {
						text = text.Replace(item.Key.ToString(), item.Value);
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Remembers whether an opened sequence was ACTUALTEXT and LOC so the matching EMC
		/// decrements the right counters.
		/// </summary>
		struct Elem {
			public bool isAt;
			public bool isLo;
			public Elem(bool at, bool lo) {
				isAt = at;
				isLo = lo;
			}
		}

		#endregion
	}
}
