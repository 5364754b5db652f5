/*
 * Wraps a PDF file specification dictionary and reads or writes its path strings, embedded file
 * streams under EF and related-file lists under RF. Each accessor works on the key held in
 * _GetStringField; when that key is F, reads fall back to DOS and writes are mirrored to DOS.
 * ClearFileNames collapses the values of all allowed keys into F and DOS and empties the rest.
 * Setting the embedded stream clears related files first, and setting related files also makes the
 * first related stream the embedded one.
 */
using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

#pragma warning disable 1591

namespace WebAlvetor.ABCpdf11.Objects
{
	using WebAlvetor.ABCpdf11;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	[Category("Component")]
	internal sealed class FileSpecification : ProtectedObject, IEquatable<FileSpecification> {
		#region Constructors and Destructors

		/// <hide/>
		internal FileSpecification(PdfTypedDictionary d, PdfDataCollection c) : base(d, c) { }
		/// <hide/>
		internal FileSpecification(int id, PdfDataCollection c) : base(c.ObjectFromId(id), c) { }

		/// <summary>
		/// FileSpecification constructor.
		/// </summary>
		/// <param name="pdoc">Document in which new object will be created.</param>
		[Description("FileSpecification constructor.")]
		[Category("Settings")]
		public FileSpecification(PdfDataCollection pdoc) : base("Filespec") {
			// A null document is accepted; the object is then not opened in any document.
			if (pdoc != null)
				pdoc.Open(this);
		}

		/// <summary>
		/// FileSpecification constructor.
		/// </summary>
		/// <param name="doc">Document in which new object will be created.</param>
		/// <param name="fileName">File that will be embedded in the FileSpecification</param>
		[Description("FileSpecification constructor.")]
		[Category("Settings")]
		public FileSpecification(PdfDataCollection doc, string fileName) : base("Filespec") {
			// Only the file-name part is stored as the path, while the full path is passed to the
			// new PdfFileStream.
			doc.Open(this);
			SetPath(Name.ToName(Path.GetFileName(fileName)));
			SetPdfFileStream(new PdfFileStream(doc, fileName));
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _GetStringField = "F";

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<string> _GetStringFields = new List<string>(new string[] { "F", "DOS", "Mac", "Unix", StringTable.Get(-715244541) });

		#endregion

		#region Public Instance  Methods

		/// <hide/>
		[Category("Settings")]
		[Description("Test whether the two FileSpecifications are the same.")]
		public bool Equals(FileSpecification other) {
			return base.Equals(other);
		}

		public string FileName() {
			// Reads UF regardless of _GetStringField.
			return this.DictString("UF");
		}

		public void SetFileName(string value) {
			this.SetDictString("UF", value);
		}

		public string GetStringField() {
			return _GetStringField;
		}

		public void SetGetStringField(string value) {
			// Null or unlisted keys are ignored, keeping the previous key.
			if (value != null && _GetStringFields.Contains(value))
				_GetStringField = value;
		}

		public string PathFromField() {
			string ret = PathFromNamedField(_GetStringField);
			if (ret == null && _GetStringField == "F")
				ret = PathFromNamedField("DOS");
			return ret;
		}

		public void SetPath(string value) {
			if (value != null)
				if (_GetStringField == "F" || _GetStringField == "DOS")
					new Uri(value, UriKind.RelativeOrAbsolute);
			SetPathForNamedField(_GetStringField, value);
			if (_GetStringField == "F")
				SetPathForNamedField("DOS", value);
		}

		public PdfFileStream GetPdfFileStream() {
			PdfFileStream ret = GetPdfFileStreamFromName(_GetStringField);
			if (ret == null && _GetStringField == "F")
				ret = GetPdfFileStreamFromName("DOS");
			return ret;
		}

		public void SetPdfFileStream(PdfFileStream value) {
			// Clearing related files also removes the embedded stream, which the next line then
			// sets.
			SetRelatedFiles(null);
			SetPdfFileStreamForName(_GetStringField, value);
			if (_GetStringField == "F")
				SetPdfFileStreamForName("DOS", value);
		}

		public Tuple<string, PdfFileStream>[] GetRelatedFiles() {
			Tuple<string, PdfFileStream>[] ret = GetRelatedFilesFromName(_GetStringField);
			if (ret == null && _GetStringField == "F") {
				ret = GetRelatedFilesFromName("DOS");
			}
			return ret;
		}

		public void SetRelatedFiles(Tuple<string, PdfFileStream>[] value) {
			SetRelatedFilesForName(_GetStringField, value);
			if (_GetStringField == "F")
				SetRelatedFilesForName("DOS", value);
			// The first related file's stream becomes the embedded stream; a null or empty list
			// removes it.
			PdfFileStream s = value != null && value.Length > 0 ? value[0].Item2 : null;
			SetPdfFileStreamForName(_GetStringField, s);
			if (_GetStringField == "F")
				SetPdfFileStreamForName("DOS", s);
		}

		public bool Volatile() {
			// A missing Volatile entry counts as false.
			Boolean? GetBoolReturn = this.CheckedBool("Volatile");
			if (GetBoolReturn == null)
				return false;
			else
				return (bool)GetBoolReturn;
		}

		public void SetVolatile(bool value) {
			this.SetDictBool("Volatile", value);
		}

		#endregion

    #region Public Methods

    [Category("Settings")]
		public void ClearFileNames() {
			string s = null;
			PdfFileStream pfs = null;
			Tuple<string, PdfFileStream>[] rf = null;
			// Takes the first non-null path and stream and the first non-empty related-file list
			// in key order, so "F" wins over the others.
			foreach (string c in _GetStringFields) {
				if (s == null)
					s = PathFromNamedField(c);
				if (pfs == null)
					pfs = GetPdfFileStreamFromName(c);
				if (rf == null || rf.Length == 0)
					rf = GetRelatedFilesFromName(c);
			}
			// Every key except F and DOS is emptied, then the gathered values are written to both
			// F and DOS.
			foreach(string c in _GetStringFields)
				if (c != "F" && c != "DOS") {
					SetPathForNamedField(c, null);
					SetPdfFileStreamForName(c, null);
					SetRelatedFilesForName(c, null);
				}
			SetPathForNamedField("F", s);
			SetPdfFileStreamForName("F", pfs);
			SetRelatedFilesForName("F", rf);
			SetPathForNamedField("DOS", s);
			SetPdfFileStreamForName("DOS", pfs);
			SetRelatedFilesForName("DOS", rf);
		}

        #endregion
		[Category("Settings")]
		public string PathFromNamedField(string fieldName) {
			PdfString str = Resolve(Atom.GetItem(GetAtom(), fieldName)) as PdfString;
			if (str == null)
				return null;
			return str.GetUnicode();
		}

		[Category("Settings")]
		public string SetPathForNamedField(string fieldName, string s) {
			if (s != null) {
				// ASCII encoding replaces each non-ASCII character with '?', so DOS paths hold
				// only ASCII.
				if (fieldName == "DOS")
					s = System.Text.Encoding.ASCII.GetString(System.Text.Encoding.ASCII.GetBytes(s));
				SetDict("/" + fieldName + StringTable.Get(-715244334), s);
			} else {
				// A null path is stored as an empty string rather than removing the key.
				SetDict("/" + fieldName + " ()", string.Empty);
			}
			return s;
		}

		internal  PdfFileStream GetPdfFileStreamFromName(string fieldName) {
			PdfDictionary efs = Resolve(Atom.GetItem(GetAtom(), "EF")) as PdfDictionary;
			// A missing EF dictionary or entry gives null; the result is a new PdfFileStream built
			// from the stream object's id, and the resolved object is disposed afterwards.
			using(StreamObject cef = ResolveObject(Atom.GetItem(efs, fieldName)) as StreamObject)
				return cef == null ? null : new PdfFileStream(cef.IdNumber(), cef.GetDoc().ObjectCollection());
		}

		internal void SetPdfFileStreamForName(string fieldName, PdfFileStream s) {
			PdfDictionary efs = Resolve(Atom.GetItem(GetAtom(), "EF")) as PdfDictionary;
			if (s != null) {
				// EF is created on first use and holds the stream by reference; a null stream
				// removes the key.
				if (efs == null)
					efs = Atom.SetItem(GetAtom(), "EF", new PdfDictionary()) as PdfDictionary;
				efs.SetValue(fieldName, new PdfReference(ReferenceTo(s)));
			} else if (efs != null) {
				efs.Remove(fieldName);
			}
		}

		internal Tuple<string, PdfFileStream>[] GetRelatedFilesFromName(string fieldName) {
			PdfDictionary rfs = Resolve(Atom.GetItem(GetAtom(), "RF")) as PdfDictionary;
			List<Tuple<string, PdfFileStream>> ret = null;
			if (rfs != null) {
				ret = new List<Tuple<string, PdfFileStream>>();
				PdfArray rsfLst = Resolve(Atom.GetItem(rfs, fieldName)) as PdfArray;
				// Entries are read as name/object pairs, so an odd trailing item is ignored, e.g.
				// 5 items give 2 pairs. RF present with no list for this key gives an empty array,
				// not null.
				int cntRsfs = rsfLst == null ? 0 : rsfLst.Count / 2;
				for (int i = 0; i < cntRsfs; ++i) {
					PdfString filename = Resolve(rsfLst[i * 2]) as PdfString;
					using (StreamObject rfsFile = ResolveObject(rsfLst[i * 2 + 1]) as StreamObject) {
						// A missing name becomes an empty string and a non-stream object a null
						// stream.
						string fn = filename != null ? filename.GetUnicode() : string.Empty;
						PdfFileStream ps = rfsFile != null ? new PdfFileStream(rfsFile.IdNumber(), rfsFile.GetDoc().ObjectCollection()) : null;
						ret.Add(new Tuple<string, PdfFileStream>(fn, ps));
					}
				}
			}
			return ret == null ? null : ret.ToArray();
		}

		internal void SetRelatedFilesForName(string fieldName, Tuple<string, PdfFileStream>[] relatedFiles) {
			PdfDictionary rfs = Resolve(Atom.GetItem(GetAtom(), "RF")) as PdfDictionary;
			if (relatedFiles != null) {
				if (rfs == null)
					rfs = Atom.SetItem(GetAtom(), "RF", new PdfDictionary()) as PdfDictionary;
				// SetItem replaces any existing list for the key, so old pairs are not merged with
				// the new ones.
				PdfArray l = Atom.SetItem(rfs, fieldName, new PdfArray()) as PdfArray;
				foreach (Tuple<string, PdfFileStream> del in relatedFiles) {
					l.Add(new PdfString(del.Item1));
					l.Add(new PdfReference(ReferenceTo(del.Item2)));
				}
			} else if (rfs != null) {
				// A null list removes this key but leaves the RF dictionary in place.
				rfs.Remove(fieldName);
			}
		}
	}
}
