/*
 * Starts a Word automation server through a COM wrapper, configures it and finds its window by a
 * unique caption so that its process id and a security token bound to that window are available.
 * Documents are opened through the nested DocumentSession, whose first attempt on installs with
 * major version 15 or higher passes a false read-only flag and, on one recognised error, is
 * retried once with it true. BuildRecords then walks the document's ranges, inline shapes and
 * floating shapes, orders the shapes by story and start position, matches each shape against
 * non-empty ranges grouped per story, and writes results back into the document. COM child
 * wrappers it fetches are released in finally blocks; Close and DocumentSession.Dispose release
 * the application and document wrappers and null them out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ImageGlue.Internal;

internal sealed class OfficeAppHost : ComponentBase, IDocumentSession
{
	#region private Variables

	/// <summary>
	/// Application wrapper. Close sets it to null, and HasDocuments and DocumentSession dereference
	/// it without a check, so neither may run after Close.
	/// </summary>
	private ComObjectWrapper m_oApp;
	/// <summary>
	/// Window handle found for this host's caption; it supplies the process id and is passed to
	/// GetSecurityToken for every document open.
	/// </summary>
	private IntPtr m_handle_WaitAfterInit;

	#endregion

	#region public Constructors

	/// <summary>
	/// The order matters: the caption must be set before the window lookup, and EndSetup runs only
	/// after both the handle and the process id were found, since either failure throws before
	/// reaching it.
	/// </summary>
	public OfficeAppHost(IGGlueImplementation Glue) : base(Glue)
	{
		// The server path comes from the Word install info, so the launch depends on OfficeLocator
		// finding an installation.
		m_oApp = new ComServerLauncher(StringTable.Get(1990338386), OfficeProduct.Word, OfficeLocator.GetInstallInfo(OfficeProduct.Word).GetServerPath(), Glue).Start();
		m_oApp.SetProperty(StringTable.Get(1990645192), BoolBox.AlertLevel.wdAlertsNone);
		// Visibility follows the host options rather than a fixed value.
		m_oApp.SetProperty(StringTable.Get(1990645220), GetOptions().IsVisible());
		m_oApp.SetProperty(StringTable.Get(1990645226), true);
		// Applied before any document is opened; SetLowAutomationSecurity sets the same property
		// to the low level instead.
		DisableAutomationSecurity();
		// A fresh GUID caption lets this host's window be found by its title.
		string sEventName = Guid.NewGuid().ToString();
		m_oApp.SetProperty(StringTable.Get(1990477347), sEventName);
		m_handle_WaitAfterInit = SecurityContext.aawl(sEventName);
		// Construction fails if no window has that caption or no process id is found for it.
		if (m_handle_WaitAfterInit == IntPtr.Zero)
			throw IGException.Create(StringTable.Get(1990289803));

		uint PID_Temp = 0;
		// The window's owning process id is written to PID_Temp; zero means none was found.
		NativeFileApi.GetWindowThreadProcessId(m_handle_WaitAfterInit, out PID_Temp);
		if (PID_Temp == 0)
			throw IGException.Create(StringTable.Get(1990644806));

		SetProcessID((int)PID_Temp);

		SecurityContext.EndSetup(OfficeProduct.Word);
	}

	#endregion

	#region basic file commands

	public object GetSelf()
	{
		return this;
	}

	public void SetLowAutomationSecurity()
	{
		m_oApp.SetProperty(StringTable.Get(1990644844), BoolBox.AutomationSecurity.msoAutomationSecurityLow);
	}

	public void DisableAutomationSecurity()
	{
		m_oApp.SetProperty(StringTable.Get(1990644844), BoolBox.AutomationSecurity.msoAutomationSecurityForceDisable);
	}

	/// <summary>
	/// inNameOrBytes must parse as a System.Uri, because the session constructor builds one to test
	/// for a UNC path; a value that cannot be parsed throws before Word is asked to open anything.
	/// </summary>
	public ISessionFactory OpenDocument(string inNameOrBytes, string inPassword, int inFormat)
	{
		return DocumentSession.OpenWithRetry(this, inNameOrBytes, inPassword, inFormat);
	}

	#endregion

	#region private Methods

	/// <summary>
	/// Repeated calls are harmless: the wrapper is nulled after the first, so later calls skip the
	/// block.
	/// </summary>
	public void Close()
	{
		if (m_oApp != null)
		{
			m_oApp.Invoke(StringTable.Get(1990644869), new object[] { BoolBox.False, BoolBox.Missing(), BoolBox.Missing() });
			m_oApp.Dispose();
			m_oApp = null;
		}
	}

	public bool HasDocuments()
	{
		// True when the child collection reports at least one item.
		return m_oApp.GetChild(StringTable.Get(1990336872)).GetCount() > 0;
	}

	private SecurityContext.SecurityToken GetOpenerToken()
	{
		return GetSecurityToken(OfficeProduct.Word, m_handle_WaitAfterInit);
	}

	/// <summary>
	/// Whole-string, case-insensitive comparison against nine table strings; a null argument throws
	/// because Equals is called on it.
	/// </summary>
	public static bool IsOfficeFile(string inIn)
	{
		return inIn.Equals(StringTable.Get(1990338409), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338429), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338433), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338453), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338457), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338476), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338487), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338490), StringComparison.OrdinalIgnoreCase) ||
			inIn.Equals(StringTable.Get(1990338509), StringComparison.OrdinalIgnoreCase);
	}

	#endregion

	#region internal Structures

	/// <summary>
	/// One opened document. m_bBroadCast becomes true whenever BuildRecords writes a result into
	/// the document.
	/// </summary>
	private sealed class DocumentSession : ISessionFactory, IDisposable
	{
		#region private variables

		private ComObjectWrapper m_oDoc;

		private OfficeAppHost m_oWord;

		/// <summary>
		/// Set by BuildRecords on each write-back; nothing here resets it.
		/// </summary>
		private bool m_bBroadCast;

		#endregion

		#region internal Methods

		/// <summary>
		/// Read-only defaults to true; only a first attempt on a major version of 15 or more passes
		/// false. Example: version 16, inRetry false gives false; the same call with inRetry true
		/// gives true.
		/// </summary>
		public DocumentSession(OfficeAppHost inWord, string inNameOrBytes, string inPassword, int inFormat, bool inRetry)
		{
			m_oWord = inWord;
			ComObjectWrapper m_oObjs = null;
			SecurityContext.SecurityToken oSettings;
			object oReadOnly = BoolBox.True;
			if (!inRetry && OfficeLocator.GetInstallInfo(OfficeProduct.Word).MajorVersion >= 15)
			{
				oReadOnly = BoolBox.False;
			}
			bool bRecover = false;
			oSettings = m_oWord.GetOpenerToken();
			// A path such as \\host\share\a.docx is UNC, so network caching is switched on in the
			// token before acquiring it.
			if (new System.Uri(inNameOrBytes).IsUnc)
			{
				oSettings.SetNetworkCaching(true);
			}

			object oOut;
			try
			{
				oSettings.Acquire();
				// Set only after Acquire succeeds and cleared only after the open completes, so
				// the finally block restores the token when the open fails midway and disposes it
				// otherwise, including when Acquire itself throws.
				bRecover = true;

				m_oObjs = m_oWord.m_oApp.GetChild(StringTable.Get(1990336872));
				if (m_oObjs == null)
					throw IGException.Create(StringTable.Get(1990336888));
				// Sixteen positional arguments; the third is the read-only flag chosen above and a
				// null password is replaced by a table string.
				m_oDoc = m_oObjs.InvokeWrapped(StringTable.Get(1990479863), new object[] { inNameOrBytes, BoolBox.False, oReadOnly, BoolBox.False, inPassword ?? StringTable.Get(1990645439), BoolBox.Missing(), BoolBox.True, BoolBox.Missing(), BoolBox.Missing(), BoolBox.Missing(), BoolBox.Missing(), BoolBox.Missing(), BoolBox.False, BoolBox.Missing(), BoolBox.True, BoolBox.Missing() });
				// A null document yields a null value, which the check after the try block turns
				// into an exception.
				oOut = (m_oDoc == null) ? null : m_oDoc.GetValue(StringTable.Get(1990336928));
				bRecover = false;
			}
			catch (System.Exception t)
			{
				// Only a non-read-only attempt whose token error text holds the marker is wrapped
				// in an exception with the message OpenWithRetry looks for. The object comparison
				// holds because oReadOnly was assigned that same BoolBox.False instance.
				if (oSettings.GetErrorText().Contains(StringTable.Get(1990473982)) && oReadOnly == BoolBox.False)
					throw (new System.Exception(StringTable.Get(1990336951), t));
				throw;
			}
			finally
			{
				if (bRecover)
					oSettings.Restore();
				else
					oSettings.Dispose();

				// The collection wrapper is released on every path; only the document wrapper is
				// kept.
				if (m_oObjs != null) (m_oObjs).Dispose();
			}

			// A null or empty value counts as a failed open: the document is released and an
			// exception naming the input is thrown.
			if (oOut == null || String.IsNullOrEmpty(oOut.ToString()))
			{
				if (m_oDoc != null)
				{
					m_oDoc.Dispose();
					m_oDoc = null;
				}
				throw IGException.Create(StringTable.Get(1990337023) + inNameOrBytes + StringTable.Get(1990642541));
			}
		}

		private bool CheckDocument()
		{
			// True for any tri-state value other than msoTrue.
			return (BoolBox.TriState)m_oDoc.GetValue(StringTable.Get(1990336543)) != BoolBox.TriState.msoTrue;
		}

		/// <summary>
		/// At most two attempts. Only an exception whose message equals the table string exactly
		/// triggers the retry with inRetry true, which forces read-only; any other exception, or a
		/// failure of the retry, propagates.
		/// </summary>
		public static DocumentSession OpenWithRetry(OfficeAppHost inWord, string inNameOrBytes, string inPassword, int inFormat)
		{
			DocumentSession output = null;
			try
			{
				output = new DocumentSession(inWord, inNameOrBytes, inPassword, inFormat, false);
			}
			catch (System.Exception t)
			{
				if (t.Message != StringTable.Get(1990336951)) throw;
				try
				{
					output = new DocumentSession(inWord, inNameOrBytes, inPassword, inFormat, true);
				}
				catch { throw; }
			}
			return output;
		}

		private static bool IsVmlBinaryCode(string inIn)
		{
			// Null input and strings that ObjectReference2 treats as references are never matched.
			if (inIn == null || ObjectReference2.IsReference(inIn)) return false;

			return (inIn.Contains(StringTable.Get(1990336564))) || (inIn.StartsWith(StringTable.Get(1990336574), StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Accepts a non-null, non-reference string unless it contains the first marker without
		/// either of the two others, or IsVmlBinaryCode matches it.
		/// </summary>
		private static bool SupportsImageBinaryCode(string inIn)
		{
			if (inIn == null || ObjectReference2.IsReference(inIn)) return false;

			if (inIn.Contains(StringTable.Get(1990468113)))
			{
				if (!inIn.Contains(StringTable.Get(1990336588)) && !inIn.Contains(StringTable.Get(1990336597)))
					return false;
			}

			if (IsVmlBinaryCode(inIn))
				return false;
			return true;
		}

		/// <summary>
		/// Keeps only check box, drop-down and text input form fields, and drops entries
		/// ElementReader returns as null.
		/// </summary>
		private List<PatternContext> ReadFormFields()
		{
			List<PatternContext> output = new List<PatternContext>();

			foreach (ComObjectWrapper o in m_oDoc.GetChild(StringTable.Get(1990336606)).EnumerateItems())
			{
				BoolBox.FieldType oType = (BoolBox.FieldType)o.GetValue(StringTable.Get(1990524616));

				if (oType != BoolBox.FieldType.wdFieldFormCheckBox && oType != BoolBox.FieldType.wdFieldFormDropDown &&
					oType != BoolBox.FieldType.wdFieldFormTextInput) continue;

				PatternContext oAdd = ElementReader.Read(oType, o);
				if (oAdd != null)
					output.Add(oAdd);
			}
			return output;
		}

		/// <summary>
		/// Phase one turns every range whose text passes SupportsImageBinaryCode into a new item
		/// and writes the item back into the range. Unless bAttachOnly is set, phase two collects
		/// and orders all inline and floating shapes, groups candidate ranges by story type, and
		/// asks ImageSearchState to match each shape. Items are merged with the full list only
		/// after every COM wrapper has been released.
		/// </summary>
		private RecordList BuildRecords(bool bAttachOnly)
		{
			ComObjectWrapper oRun;
			int iWords;
			SortKey[] pList;
			ItemGroup oFetch;
			ComObjectWrapper oP, oRanges;
			ComObjectWrapper[] oWords;
			SortedList<BoolBox.StoryType, ItemGroup> pLines;
			ObjectReference2 oRef;
			ComObjectWrapper oList, oShape;
			RecordList oOut = new RecordList();
			ComObjectWrapper oShapes = null;
			ComObjectWrapper oInLineShapes = null;
			oRanges = null;
			oWords = null;
			pLines = null;
			oList = null;
			oRun = null;
			oP = null;
			ComObjectWrapper oParas = null;
			StringBuilder oEquationBuilder;
			ImageSearchState oSearch = default(ImageSearchState);
			oSearch.options = oOut;
			try
			{
				oRanges = m_oDoc.GetChild(StringTable.Get(1990204253));
				foreach (ComObjectWrapper oRange in oRanges.EnumerateItems())
				{
					string sText = ImageSearchState.ReadRangeText(oRange);
					if (SupportsImageBinaryCode(sText))
					{
						ObjectReference2 oNew = oOut.AddNewItem();
						// Backslashes become forward slashes, so a\b\c.png is stored as a/b/c.png.
						oNew.GetMetadata().Link = sText.Replace('\\', '/');
						oRange.SetProperty(StringTable.Get(1990204287), oNew.ToString());
						oRange.SetProperty(StringTable.Get(1990204301), null);
						m_bBroadCast = true;
					}
				}
				oRanges.Dispose();
				oRanges = null;

				if (!bAttachOnly)
				{
					oInLineShapes = m_oDoc.GetChild(StringTable.Get(1990336623));
					oShapes = m_oDoc.GetChild(StringTable.Get(1990470211));

					// Negative counts are clamped to zero so the array sizes stay valid.
					int iInLineShapes = Math.Max(0, oInLineShapes.GetCount());
					int iShapes = Math.Max(0, oShapes.GetCount());
					oWords = new ComObjectWrapper[iInLineShapes + iShapes];
					pList = new SortKey[oWords.Length];
					// Tracks ordering during collection; once Chain sets it above zero, further
					// checks stop and the arrays are sorted below.
					int iSortRequired = 0;

					iWords = 0;
					// COM collections are 1-based while iWords indexes the 0-based arrays;
					// floating shapes are appended after all inline ones.
					for (int i = 1; i <= iInLineShapes; i++)
					{
						oWords[iWords] = oInLineShapes.CallItem(i);
						oRun = oWords[iWords].GetChild(StringTable.Get(1990505674));//inline

						pList[iWords].Load(oRun, SortKey.ShapeKind.Inline);
						pList[iWords].Order = iWords;
						//sort test
						if (iSortRequired <= 0 && iWords > 0)
							pList[iWords - 1].Chain(ref iSortRequired, pList[iWords]);

						oRun.Dispose();
						iWords++;
					}

					for (int i = 1; i <= iShapes; i++)
					{
						oWords[iWords] = oShapes.CallItem(i);
						oRun = oWords[iWords].GetChild(StringTable.Get(1990472335));//float

						pList[iWords].Load(oRun, SortKey.ShapeKind.Floating);
						pList[iWords].Order = iWords;
						//sort test
						if (iSortRequired <= 0 && iWords > 0)
							pList[iWords - 1].Chain(ref iSortRequired, pList[iWords]);

						oRun.Dispose();
						iWords++;
					}
					oRun = null;
					// Sorts pList and reorders oWords in step over the first iWords entries, using
					// SortKey.CompareTo.
					if (iSortRequired > 0)
						Array.Sort(pList, oWords, 0, iWords);

					if (iWords > 0)
					{
						// Index 0 reads ranges directly from each item; index 1, skipped when
						// there are no inline shapes, reaches its range through an invoke and a
						// chain of child lookups.
						string[] sList = { StringTable.Get(1990336606), StringTable.Get(1990480833) };
						bool[] bCap = { false, true };
						for (int i = 0; i < sList.Length; i++)
						{
							if (i == 1 && iInLineShapes <= 0)
								continue;
							oList = m_oDoc.GetChild(sList[i]);
							int iCount = oList.GetCount();
							// Created only when some collection has items, which is why later code
							// checks pLines for null.
							if (pLines == null && iCount > 0) pLines = new SortedList<BoolBox.StoryType, ItemGroup>();
							for (int j = 1; j <= iCount; j++)
							{
								ComObjectWrapper oCheck = oList.CallItem(j);
								// Each intermediate wrapper is released as soon as the next one is
								// obtained, leaving only oRun.
								if (i < bCap.Length && bCap[i])
								{
									oCheck.Invoke(StringTable.Get(1990205088));
									oP = m_oDoc.GetChild(StringTable.Get(1990288211));
									oRun = oP.GetChild(StringTable.Get(1990205109));
									oP.Dispose();
									oP = oRun.GetChild(StringTable.Get(1990505674));
									oRun.Dispose();
									oRun = oP.GetChild(StringTable.Get(1990204222));
									oP.Dispose();
								}
								else oRun = oCheck.GetChild(StringTable.Get(1990505674));

								int ptrStart = (int)oRun.GetValue(StringTable.Get(1990485737));
								int ptrEnd = (int)oRun.GetValue(StringTable.Get(1990506895));
								// Only ranges with start < end are stored; empty ones are released
								// at once.
								if (ptrStart < ptrEnd)
								{
									BoolBox.StoryType oKey = (BoolBox.StoryType)oRun.GetValue(StringTable.Get(1990336856));//keyed for sorting
									if (!pLines.TryGetValue(oKey, out oFetch))
									{
										oFetch = new ItemGroup();
										// Groups first created from collection 0 get a Primary
										// list; groups first created from collection 1 get none.
										if (i != 1)
											oFetch.Primary = new ResultCollection();
										pLines.Add(oKey, oFetch);
									}

									if (i == 1)
									{
										// Collection 0 is fully read before collection 1, so
										// seeding Secondary with Primary's items makes it a
										// superset of that story's Primary ranges.
										if (oFetch.Secondary == null)
										{
											oFetch.Secondary = new ResultCollection();
											if (oFetch.Primary != null)
												oFetch.Secondary.items.AddRange(oFetch.Primary.items);
										}
										oFetch.Secondary.items.Add(oRun);
									}
									else
										oFetch.Primary.items.Add(oRun);
								}
								else
									oRun.Dispose();
								oCheck.Dispose();
							}
							oList.Dispose();
						}
						oList = null;
						oRun = null;
						oP = null;
					}

					oEquationBuilder = null;

					for (int i = 0; i < iWords; i++)
					{
						oShape = oWords[i];
						int iData;
						switch (pList[i].Kind)
						{
							case SortKey.ShapeKind.Inline:
								oRun = oShape.GetChild(StringTable.Get(1990505674));
								// The search window is the distance to the next shape in the same
								// story, otherwise unbounded. Example: starts 100 and 130 in one
								// story give 30.
								iData = int.MaxValue;
								if (i + 1 < pList.Length && pList[i + 1].Key == pList[i].Key)
									iData = pList[i + 1].Start - pList[i].Start;

								if (pLines != null)
								{
									pLines.TryGetValue(pList[i].Key, out oFetch);
									// Inline shapes search Secondary when present, else Primary;
									// floating shapes below use Primary only. With no groups at
									// all, results keeps its previous value.
									oSearch.results = (oFetch == null) ? null : (oFetch.Secondary ?? oFetch.Primary);
								}

								oRef = oSearch.FindMatch(oRun, false, iData, ObjectReference2.SearchMode.InlineShape);
								if (oRef != null)
								{
									oRef.GetMetadata().Description = (string)oShape.GetValue(StringTable.Get(1990487697));

									// The range collection was released after phase one, so it is
									// fetched again the first time a match is reported.
									if (oRanges == null) oRanges = m_oDoc.GetChild(StringTable.Get(1990204253));
									oSearch.ReportMatch(oRanges, oRef);
									m_bBroadCast = true;
								}
								oSearch.ReleaseRanges();
								oRun.Dispose();
								break;
							case SortKey.ShapeKind.Floating:
								oRun = oShape.GetChild(StringTable.Get(1990472335));

								iData = int.MaxValue;
								if (i + 1 < pList.Length && pList[i + 1].Key == pList[i].Key)
									iData = pList[i + 1].Start - pList[i].Start;
								if (pLines != null)
								{
									pLines.TryGetValue(pList[i].Key, out oFetch);
									oSearch.results = (oFetch == null) ? null : oFetch.Primary;
								}

								oRef = oSearch.FindMatch(oRun, false, iData, ObjectReference2.SearchMode.Shape);

								if (oRef != null)
								{
									oRef.GetMetadata().Info = new RecordInfo();
									oRef.GetMetadata().Info.Title = (string)oShape.GetValue(StringTable.Get(1990485603));
									oRef.GetMetadata().Info.Created = (DateTime)oShape.GetValue(StringTable.Get(1990519657));

									// One builder is reused across shapes and cleared before each.
									if (oEquationBuilder == null)
										oEquationBuilder = new StringBuilder();
									else
										oEquationBuilder.Clear();

									oP = oShape.GetChild(StringTable.Get(1990505674));
									oParas = oP.GetChild(StringTable.Get(1990336639));
									oP.Dispose();
									foreach (ComObjectWrapper o in oParas.EnumerateItems())
									{
										oP = o.GetChild(StringTable.Get(1990505674));
										oEquationBuilder.Append(oP.GetValue(StringTable.Get(1990482147)).ToString());
										oP.Dispose();
									}
									oParas.Dispose();
									// Paragraph values are joined with no separator before being
									// stored as Author.
									oRef.GetMetadata().Info.Author = oEquationBuilder.ToString();

									if (oRanges == null) oRanges = m_oDoc.GetChild(StringTable.Get(1990204253));
									oSearch.ReportMatch(oRanges, oRef);
									m_bBroadCast = true;
								}
								break;
						}
					}
					oRun = null;
				}
			}
			finally
			{
				// Runs on success and on failure, releasing every grouped range, every shape
				// wrapper and any wrapper still held by a local.
				oSearch.ReleaseRanges();
				if (pLines != null)
				{
					for (int k = 0; k < pLines.Count; k++)
					{
						oFetch = pLines.Values[k];
						int iItems = oFetch.Primary == null ? 0 : oFetch.Primary.items.Count;
						for (int j = 0; j < iItems; j++)
							oFetch.Primary.items[j].Dispose();
						iItems = oFetch.Secondary == null ? 0 : oFetch.Secondary.items.Count;
						for (int j = 0; j < iItems; j++)
							oFetch.Secondary.items[j].Dispose();
					}
				}
				if (oWords != null)
				{
					for (int k = 0; k < oWords.Length; k++)
					{
						if (oWords[k] != null)
							oWords[k].Dispose();
					}
				}
				if (oList != null) oList.Dispose();
				if (oShapes != null) oShapes.Dispose();
				if (oInLineShapes != null) oInLineShapes.Dispose();
				if (oRanges != null) oRanges.Dispose();
				if (oRun != null) oRun.Dispose();
				if (oP != null) oP.Dispose();
				if (oParas != null) oParas.Dispose();
			}

			// Each item is merged against the complete list only once all shapes were processed.
			foreach (ObjectReference2 o in oOut)
				o.MergeReference(oOut);
			return oOut;
		}

		#endregion

		#region private methods

		/// <summary>
		/// Repeated calls are harmless because the wrapper is nulled after the first.
		/// </summary>
		public void Dispose()
		{
			if (m_oDoc != null)
			{
				m_oDoc.Invoke(StringTable.Get(1990645164), new object[] { BoolBox.False, BoolBox.Missing(), BoolBox.Missing() });
				m_oDoc.Dispose();
				m_oDoc = null;
			}
		}

		#endregion

		#region private structures

		/// <summary>
		/// Primary holds ranges from collection 0; Secondary holds collection 1's ranges plus a
		/// copy of Primary's.
		/// </summary>
		internal sealed class ItemGroup
		{
			public ResultCollection Primary;
			public ResultCollection Secondary;
		}

		/// <summary>
		/// Sorter
		/// </summary>
		internal struct SortKey : IComparable<SortKey>
		{
			#region internal Variables
			/// <summary>
			/// Story type, compared as an int.
			/// </summary>
			public BoolBox.StoryType Key;
			public int Start;
			public ShapeKind Kind;
			/// <summary>
			/// Position in collection order, used as the final tie-breaker.
			/// </summary>
			public int Order;
			#endregion

			#region internal enums

			public enum ShapeKind { Inline, Floating }

			#endregion

			#region internal methods

			/// <summary>
			/// Order is not set here; the caller assigns it after loading.
			/// </summary>
			public void Load(ComObjectWrapper inRange, ShapeKind inType)
			{
				Key = (BoolBox.StoryType)inRange.GetValue(StringTable.Get(1990336856));
				Start = (int)inRange.GetValue(StringTable.Get(1990485737));
				Kind = inType;
			}

			/// <summary>
			/// Sorter
			/// </summary>
			public int CompareTo(SortKey inW)
			{
				// Orders by story type, then start, then collection order. Example: (1,50,0)
				// precedes (1,50,3), which precedes (2,10,1).
				if ((int)Key < (int)inW.Key) return -1;
				if ((int)Key > (int)inW.Key) return 1;

				int iO;
				iO = Start.CompareTo(inW.Start);
				if (iO != 0) return iO;

				return Order.CompareTo(inW.Order);
			}

			/// <summary>
			/// Sorter
			/// </summary>
			public void Chain(ref int iTest, SortKey inTest)
			{
				// iTest starts at 0; a rising key sets -1 and a falling key -2, and seeing the
				// other direction afterwards sets 1. A smaller start within the same key also sets
				// 1. Example: keys 1,2,1 give -1 then 1; keys 3,2,1 stay at -2, so no sort runs.
				if ((int)Key < (int)inTest.Key)
				{
					if (iTest != -1)
						iTest = (iTest == 0) ? -1 : 1;
				}
				else if ((int)Key > (int)inTest.Key)
				{
					if (iTest != -2)
						iTest = (iTest == 0) ? -2 : 1;
				}
				else if (Start > inTest.Start)
				{
					iTest = 1;
				}
			}
			#endregion
		}

		#endregion
	}

	#endregion
}
